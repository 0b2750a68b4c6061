/*
 * Gives Module1 typed access to native data laid out as raw memory, reading and writing fields at
 * fixed byte offsets. A Redland.Model or a MetaDataType-to-IMetaDataHandler dictionary is reached
 * from native memory through a GCHandle whose value sits in a slot's first four bytes. A slot must
 * be allocated before it is set or read, and freed once. Pointer buffers (first at +12, last at
 * +16, end field at +20) are counted, indexed, iterated and assigned, and tree nodes and heads are
 * addressed by offset. Iterators carry a container word at +0 and a position at +4, and their
 * checks call _invalid_parameter_noinfo on a mismatch.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using Microsoft.VisualC;
using System.Collections.Generic;
using System.Diagnostics;
using Redland;
using ResourceManagement;

internal partial class Module1
{
    /// <summary>
    /// Creates a normal GCHandle with a null target and stores its value, cast to int, in the
    /// slot's first four bytes, so SetHandleModel can fill the target later without allocating
    /// again. Returns the same slot pointer so the call can be chained.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe HandleSlot* AllocHandleSlot(HandleSlot* slot)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)slot = (int)handle.ToPointer();
        return slot;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored value, frees it, then zeroes the slot. A second call
    /// would then pass IntPtr.Zero to GCHandle.FromIntPtr, which throws InvalidOperationException,
    /// so each allocated slot is freed once.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeHandleSlot(HandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        handle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Replaces the target of the existing handle in place. The handle value in the slot does not
    /// change, so every holder of the slot sees the new model. The slot must have gone through
    /// AllocHandleSlot first.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe HandleSlot* SetHandleModel(HandleSlot* slot, Redland.Model model)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        handle.Target = model;
        return slot;
    }

    /// <summary>
    /// A null target yields null; a target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    internal static unsafe Redland.Model GetHandleModel(HandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (Redland.Model)handle.Target;
    }

    /// <summary>
    /// Same lookup as GetHandleModel, through the slot's stored handle value.
    /// </summary>
    internal static unsafe Redland.Model ReadHandleModel(HandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (Redland.Model)handle.Target;
    }

    /// <summary>
    /// Same handle pattern as AllocHandleSlot, for the dictionary slot. Allocate here with a null
    /// target, fill with SetDictHandleMap, read with GetDictHandleMap, and release with
    /// FreeDictHandleSlot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe DictHandleSlot* AllocDictHandleSlot(DictHandleSlot* slot)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)slot = (int)handle.ToPointer();
        return slot;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, exactly as FreeHandleSlot does.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeDictHandleSlot(DictHandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        handle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Swaps the dictionary held by the handle without changing the handle value stored in the
    /// slot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe DictHandleSlot* SetDictHandleMap(DictHandleSlot* slot, Dictionary<MetaDataType, IMetaDataHandler> map)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        handle.Target = map;
        return slot;
    }

    /// <summary>
    /// Returns null if no map has been set since allocation, because the handle starts with a null
    /// target.
    /// </summary>
    internal static unsafe Dictionary<MetaDataType, IMetaDataHandler> GetDictHandleMap(DictHandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)slot));
        return (Dictionary<MetaDataType, IMetaDataHandler>)handle.Target;
    }

    /// <summary>
    /// Passes the iterator to bwm as a const iterator. Both kinds share the container word at +0
    /// and the node at +4, so the cast reads the same fields. Returns the same pointer for
    /// chaining.
    /// </summary>
    internal static unsafe std.iq.iterator* AdvanceIterator(std.iq.iterator* iterator)
    {
        bwm((std.iq.const_iterator*)iterator);
        return iterator;
    }

    /// <summary>
    /// Const counterpart of AdvanceIterator; bwm changes the iterator in place.
    /// </summary>
    internal static unsafe std.iq.const_iterator* AdvanceConstIterator(std.iq.const_iterator* iterator)
    {
        bwm(iterator);
        return iterator;
    }

    // Returns true when the iterators point at different nodes.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsEqual(std.iq.const_iterator* left, std.iq.const_iterator* right)
    {
        // The first word names the owning container. A zero word, or words that differ between the
        // two iterators, makes the comparison invalid, and _invalid_parameter_noinfo is called.
        int container = *(int*)left;
        if (container == 0 || container != *(int*)right)
        {
            _invalid_parameter_noinfo();
        }
        // Compares the position words at offset 4: 0x1000 against 0x1000 gives false, and any
        // differing pair gives true.
        return *(int*)((byte*)left + 4) != *(int*)((byte*)right + 4);
    }

    internal static unsafe uint CountResourceList(ResourceList* list)
    {
        // Reads the last and first pointers of the buffer embedded at offset 4 of the list, which
        // puts them at absolute offsets 20 and 16. Their byte distance is shifted right by two,
        // one 4-byte entry per element, so a 12-byte span gives 3.
        return (uint)((*(int*)((byte*)list + 4 + 16) - *(int*)((byte*)list + 4 + 12)) >> 2);
    }

    internal static unsafe void ClearResourceList(ResourceList* list)
    {
        // Passes the buffer embedded at offset 4 to bwv, the same routine AssignResourceVector
        // uses when the source is empty.
        bwv((std.lf*)((byte*)list + 4));
    }

    /// <summary>
    /// Makes the target hold the same pointers as the source, reusing existing storage where it
    /// can. Self-assignment does nothing, and the target pointer is returned on every path.
    /// </summary>
    internal static unsafe std.lf* AssignResourceVector(std.lf* target, std.lf* source)
    {
        if (target != source)
        {
            IMapResource** sourceFirst = *(IMapResource***)((byte*)source + 12);
            IMapResource** sourceLast = *(IMapResource***)((byte*)source + 16);
            int sourceCount = (int)(sourceLast - sourceFirst);
            // An empty source empties the target through bwv, and none of the cases below run.
            if (sourceCount == 0)
            {
                bwv(target);
            }
            else
            {
                IMapResource** targetFirst = *(IMapResource***)((byte*)target + 12);
                int targetCount = (int)(*(IMapResource***)((byte*)target + 16) - targetFirst);
                // Case one, where the source is no longer than the target. For example, with 3
                // source items and 5 target items, cha copies the 3 over the front and last
                // becomes first + 3, dropping the other 2 from the size.
                if ((uint)sourceCount <= (uint)targetCount)
                {
                    cha(sourceFirst, sourceLast, targetFirst);
                    *(IMapResource***)((byte*)target + 16) = *(IMapResource***)((byte*)target + 12) + sourceCount;
                }
                else
                {
                    // A null first pointer means no storage, so capacity counts as 0. Otherwise
                    // capacity is the distance from first to the end field at offset 20.
                    int capacity = targetFirst == null ? 0 : (int)(*(IMapResource***)((byte*)target + 20) - targetFirst);
                    // Case two, where the source fits in capacity. For example, with 5 source
                    // items, 2 target items and capacity 8, the first 2 overwrite existing
                    // entries. chb then places the other 3 starting at the old last pointer, and
                    // its result becomes the new last.
                    if ((uint)sourceCount <= (uint)capacity)
                    {
                        IMapResource** middle = sourceFirst + targetCount;
                        cha(sourceFirst, middle, targetFirst);
                        *(IMapResource***)((byte*)target + 16) = chb(target, middle, sourceLast, *(IMapResource***)((byte*)target + 16));
                    }
                    else
                    {
                        // Case three, where the source is too big: the old storage is deleted
                        // before bww is asked for room for sourceCount items. Elements are placed
                        // from the new first pointer only when bww returns true.
                        if (targetFirst != null)
                        {
                            delete(targetFirst);
                        }
                        if (bww(target, (uint)sourceCount))
                        {
                            *(IMapResource***)((byte*)target + 16) = chb(target, sourceFirst, sourceLast, *(IMapResource***)((byte*)target + 12));
                        }
                    }
                }
            }
        }
        return target;
    }

    internal static unsafe std.iy.iterator* AdvanceIyIterator(std.iy.iterator* iterator)
    {
        // Advances in place through cck, viewing the iterator as a const iterator, and returns it.
        cck((std.iy.const_iterator*)iterator);
        return iterator;
    }

    // Returns true when the iterators point at different nodes.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IyIteratorsEqual(std.iy.const_iterator* left, std.iy.const_iterator* right)
    {
        // Same container check as IteratorsEqual before the positions at offset 4 are compared.
        int container = *(int*)left;
        if (container == 0 || container != *(int*)right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)left + 4) != *(int*)((byte*)right + 4);
    }

    internal static unsafe IMapResource* GetEnumeratorCurrent2(ResourceList.ResourceEnumerator* enumerator)
    {
        IMapResource* current = null;
        // The byte at offset 20 is a done flag. While it is zero, ccm receives the inner object at
        // offset 12, and the pointer it returns is dereferenced to give the current resource. Once
        // MarkEnumeratorDone has set the flag, the result is null.
        if (*((byte*)enumerator + 20) == 0)
        {
            current = *ccm((std.iv*)((byte*)enumerator + 12));
        }
        return current;
    }

    /// <summary>
    /// After this call, GetEnumeratorCurrent2 returns null for this enumerator.
    /// </summary>
    internal static unsafe void MarkEnumeratorDone(ResourceList.ResourceEnumerator* enumerator)
    {
        *((byte*)enumerator + 20) = 1;
    }

    /// <summary>
    /// Only clears the stored node pointer; no counter on the old node is changed.
    /// </summary>
    internal static unsafe ResourceRef* ResetResourceRef(ResourceRef* reference)
    {
        *(NativeEnumerator**)reference = null;
        return reference;
    }

    /// <summary>
    /// Stores the node as given, without touching the counter that CopyResourceRef increments.
    /// </summary>
    internal static unsafe ResourceRef* SetResourceRefNode(ResourceRef* reference, NativeEnumerator* node)
    {
        *(NativeEnumerator**)reference = node;
        return reference;
    }

    /// <summary>
    /// Copies the source's node pointer and, when it is not null, adds one to the 32-bit counter at
    /// offset 4 of that node, so each copy is counted. A null source gives a null copy and changes
    /// no counter.
    /// </summary>
    [SpecialName]
    internal static unsafe ResourceRef* CopyResourceRef(ResourceRef* reference, ResourceRef* source)
    {
        NativeEnumerator* node = *(NativeEnumerator**)source;
        *(NativeEnumerator**)reference = node;
        if (node != null)
        {
            RMObject* shared = (RMObject*)node;
            *(int*)((byte*)shared + 4) = *(int*)((byte*)shared + 4) + 1;
        }
        return reference;
    }

    /// <summary>
    /// GetResourceRefNode, PeekResourceRefNode and ReadResourceRefNode all return the stored node
    /// pointer unchanged.
    /// </summary>
    internal static unsafe NativeEnumerator* GetResourceRefNode(ResourceRef* reference)
    {
        return *(NativeEnumerator**)reference;
    }

    internal static unsafe NativeEnumerator* PeekResourceRefNode(ResourceRef* reference)
    {
        return *(NativeEnumerator**)reference;
    }

    /// <summary>
    /// Exposes the reference's first word as a writable node pointer, so a caller can replace the
    /// node without any counter change.
    /// </summary>
    internal static unsafe NativeEnumerator** ResourceRefAsNodePtr(ResourceRef* reference)
    {
        return (NativeEnumerator**)reference;
    }

    internal static unsafe NativeEnumerator* ReadResourceRefNode(ResourceRef* reference)
    {
        return *(NativeEnumerator**)reference;
    }

    internal static unsafe std.io.const_iterator* AdvanceIoConstIterator(std.io.const_iterator* iterator)
    {
        // Advances in place through bxn.
        bxn(iterator);
        return iterator;
    }

    // Returns true when the iterators point at different nodes.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IoIteratorsEqual(std.io.const_iterator* left, std.io.const_iterator* right)
    {
        // Same container check as IteratorsEqual.
        int container = *(int*)left;
        if (container == 0 || container != *(int*)right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)left + 4) != *(int*)((byte*)right + 4);
    }

    /// <summary>
    /// Stores the group pointer in the holder's first word, overwriting the previous value without
    /// releasing it.
    /// </summary>
    internal static unsafe ResourceRefHolder* SetResourceGroup(ResourceRefHolder* holder, ResourceGroup* group)
    {
        *(ResourceGroup**)holder = group;
        return holder;
    }

    internal static unsafe ResourceGroup* GetResourceGroup(ResourceRefHolder* holder)
    {
        return *(ResourceGroup**)holder;
    }

    internal static unsafe uint CountResourceSet(ResourceSet* set)
    {
        // Same arithmetic as CountResourceList: last at 20 minus first at 16, shifted right by
        // two, so a 40-byte span gives 10 elements.
        return (uint)((*(int*)((byte*)set + 4 + 16) - *(int*)((byte*)set + 4 + 12)) >> 2);
    }

    /// <summary>
    /// Same three-case assignment as AssignResourceVector, for MetaData pointers. bxu empties the
    /// target, chd copies over existing entries, che places elements past them, and bxv is asked
    /// for new storage.
    /// </summary>
    internal static unsafe std.lj* AssignLjVector(std.lj* target, std.lj* source)
    {
        if (target != source)
        {
            MetaData** sourceFirst = *(MetaData***)((byte*)source + 12);
            MetaData** sourceLast = *(MetaData***)((byte*)source + 16);
            int sourceCount = (int)(sourceLast - sourceFirst);
            if (sourceCount == 0)
            {
                bxu(target);
            }
            else
            {
                MetaData** targetFirst = *(MetaData***)((byte*)target + 12);
                int targetCount = (int)(*(MetaData***)((byte*)target + 16) - targetFirst);
                if ((uint)sourceCount <= (uint)targetCount)
                {
                    chd(sourceFirst, sourceLast, targetFirst);
                    *(MetaData***)((byte*)target + 16) = *(MetaData***)((byte*)target + 12) + sourceCount;
                }
                else
                {
                    // Zero capacity when no storage exists; otherwise the distance from first to
                    // the end field at offset 20.
                    int capacity = targetFirst == null ? 0 : (int)(*(MetaData***)((byte*)target + 20) - targetFirst);
                    if ((uint)sourceCount <= (uint)capacity)
                    {
                        MetaData** middle = sourceFirst + targetCount;
                        chd(sourceFirst, middle, targetFirst);
                        *(MetaData***)((byte*)target + 16) = che(target, middle, sourceLast, *(MetaData***)((byte*)target + 16));
                    }
                    else
                    {
                        // Old storage is deleted before bxv is called, and elements are placed
                        // only when bxv returns true.
                        if (targetFirst != null)
                        {
                            delete(targetFirst);
                        }
                        if (bxv(target, (uint)sourceCount))
                        {
                            *(MetaData***)((byte*)target + 16) = che(target, sourceFirst, sourceLast, *(MetaData***)((byte*)target + 12));
                        }
                    }
                }
            }
        }
        return target;
    }

    internal static unsafe std.ir.const_iterator* AdvanceIrConstIterator(std.ir.const_iterator* iterator)
    {
        // Advances in place through bye.
        bye(iterator);
        return iterator;
    }

    // Returns true when the iterators point at different nodes.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IrIteratorsEqual(std.ir.const_iterator* left, std.ir.const_iterator* right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)left + 4) != *(int*)((byte*)right + 4);
    }

    internal static unsafe std.it.const_iterator* AdvanceItConstIterator(std.it.const_iterator* iterator)
    {
        // Advances in place through byn.
        byn(iterator);
        return iterator;
    }

    // Returns true when the iterators point at different nodes.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ItIteratorsEqual(std.it.const_iterator* left, std.it.const_iterator* right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)left + 4) != *(int*)((byte*)right + 4);
    }

    internal static unsafe std.io.iterator* AdvanceIoIterator(std.io.iterator* iterator)
    {
        // Advances a mutable iterator through bxn, viewed as its const form.
        bxn((std.io.const_iterator*)iterator);
        return iterator;
    }

    /// <summary>
    /// Points the buffer's first word at its own inline bytes at offset 4 before bys runs. The
    /// buffer therefore starts on inline storage, and FreeStringBuffer can tell whether bys moved
    /// it elsewhere.
    /// </summary>
    internal static unsafe ATL.lk* InitStringBuffer(ATL.lk* buffer, char* text, uint codePage)
    {
        *(sbyte**)buffer = (sbyte*)((byte*)buffer + 4);
        bys(buffer, text, codePage);
        return buffer;
    }

    internal static unsafe void FreeStringBuffer(ATL.lk* buffer)
    {
        sbyte* text = *(sbyte**)buffer;
        // Calls free only when the pointer no longer equals the inline address, so the inline
        // bytes are never passed to free.
        if (text != (sbyte*)((byte*)buffer + 4))
        {
            free(text);
        }
    }

    internal static unsafe sbyte* GetStringBuffer(ATL.lk* buffer)
    {
        // Returns whichever storage is current, inline or separate.
        return *(sbyte**)buffer;
    }

    /// <summary>
    /// Each Free method of this shape deletes the block whose address is in the owner's first word.
    /// The word itself is left unchanged, so one owner is freed once.
    /// </summary>
    internal static unsafe void FreeLl(std.ll* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeLm(std.lm* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeLn(std.ln* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeLv(std.lv* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeLw(std.lw* owner)
    {
        delete(*(void**)owner);
    }

    /// <summary>
    /// Runs cnr on the resolver first, then deletes it only when bit 0 of flags is set. Flags 1
    /// releases the memory, and flags 0 leaves it to the caller. The same address is returned in
    /// both cases.
    /// </summary>
    internal static unsafe void* DisposeResourceResolver(ResourceResolver* resolver, uint flags)
    {
        cnr(resolver);
        if ((flags & 1u) != 0u)
        {
            delete(resolver);
        }
        return resolver;
    }

    internal static unsafe void FreeMd(std.md* owner)
    {
        delete(*(void**)owner);
    }

    /// <summary>
    /// Copies only the 32-bit word at offset 4; the target's first four bytes keep their value.
    /// </summary>
    internal static unsafe ResourceLink* CopyResourceLinkTarget(ResourceLink* target, ResourceLink* source)
    {
        *(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
        return target;
    }

    internal static unsafe void FreeMh(std.mh* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMi(std.mi* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMj(std.mj* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMk(std.mk* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMl(std.ml* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMm(std.mm* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMn(std.mn* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMo(std.mo* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMp(std.mp* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMq(std.mq* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMr(std.mr* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMs(std.ms* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMt(std.mt* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMu(std.mu* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMv(std.mv* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe void FreeMw(std.mw* owner)
    {
        delete(*(void**)owner);
    }

    /// <summary>
    /// Bounds-checks index against (last - first), counted in pointers. With 4 entries, index 3
    /// passes and index 4 calls _invalid_parameter_noinfo. Returns the address of the entry, not
    /// the string it points to.
    /// </summary>
    internal static unsafe char** GetCharPtrAt(std.PointerVector* vector, uint index)
    {
        char** first = *(char***)((byte*)vector + 12);
        char** last = *(char***)((byte*)vector + 16);
        if (index >= (uint)(last - first))
        {
            _invalid_parameter_noinfo();
        }
        return first + index;
    }

    /// <summary>
    /// Returns its argument untouched.
    /// </summary>
    internal static unsafe std.NativeLockBase* ReturnLo(std.NativeLockBase* value)
    {
        return value;
    }

    /// <summary>
    /// Returns target without reading source, so no field is copied.
    /// </summary>
    [SpecialName]
    internal static unsafe std.NativeLockBase* AssignLo(std.NativeLockBase* target, std.NativeLockBase* source)
    {
        return target;
    }

    /// <summary>
    /// In these nodes the left link is at offset 0, the right link at 8, the value at 12 and a flag
    /// byte at 45. EraseIqTree stops at any node whose byte at 45 is nonzero.
    /// </summary>
    internal static unsafe sbyte* GetMnNodeColor(std.mn._Node* node)
    {
        return (sbyte*)((byte*)node + 45);
    }

    internal static unsafe std.NativeValueBlock* GetMnNodeValue(std.mn._Node* node)
    {
        return (std.NativeValueBlock*)((byte*)node + 12);
    }

    internal static unsafe std.mn._Node** GetMnNodeLeft(std.mn._Node* node)
    {
        return (std.mn._Node**)node;
    }

    internal static unsafe std.mn._Node** GetMnNodeRight(std.mn._Node* node)
    {
        return (std.mn._Node**)((byte*)node + 8);
    }

    /// <summary>
    /// Key and value share offset 12, so GetMnNodeKey and GetMnNodeValue address the same bytes as
    /// different types.
    /// </summary>
    internal static unsafe std.jv* GetMnNodeKey(std.mn._Node* node)
    {
        return (std.jv*)((byte*)node + 12);
    }

    /// <summary>
    /// Looks up the node with bzt, then fills the iterator. The container word is zeroed, the node
    /// is stored at offset 4, and then the tree's first word is copied into the container word. A
    /// null tree calls _invalid_parameter_noinfo before that copy.
    /// </summary>
    internal static unsafe std.iq.iterator* BeginIqIterator(std.iq* tree, std.iq.iterator* result, std.NativeValueBlock* key)
    {
        std.mn._Node* node = bzt(tree, key);
        *(int*)result = 0;
        *(std.mn._Node**)((byte*)result + 4) = node;
        if (tree == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)tree;
        return result;
    }

    /// <summary>
    /// Same steps as BeginIqIterator, producing a const iterator.
    /// </summary>
    internal static unsafe std.iq.const_iterator* BeginIqConstIterator(std.iq* tree, std.iq.const_iterator* result, std.NativeValueBlock* key)
    {
        std.mn._Node* node = bzt(tree, key);
        *(int*)result = 0;
        *(std.mn._Node**)((byte*)result + 4) = node;
        if (tree == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)tree;
        return result;
    }

    internal static unsafe std.nf* EqualRangeIq(std.iq* tree, std.nf* result, std.NativeValueBlock* key)
    {
        // bzr writes into result, and the same pointer is returned.
        bzr(tree, result, key);
        return result;
    }

    /// <summary>
    /// Each pass recurses into the right child at offset 8, runs cve on the value at offset 12,
    /// deletes the node and continues with its left child. The loop ends at any node whose byte at
    /// offset 45 is nonzero, so such nodes are never freed. Recursing only on the right keeps stack
    /// depth to the number of right links on a path.
    /// </summary>
    internal static unsafe void EraseIqTree(std.iq* tree, std.mn._Node* root)
    {
        while (*((sbyte*)root + 45) == 0)
        {
            EraseIqTree(tree, *(std.mn._Node**)((byte*)root + 8));
            // The left link must be read before delete, because the node's memory is released by
            // it.
            std.mn._Node* left = *(std.mn._Node**)root;
            cve((std.NativeValueBlock*)((byte*)root + 12));
            delete(root);
            root = left;
        }
    }

    /// <summary>
    /// The head pointer lives at offset 24 of the tree. GetIqHead, GetIqHeadLeft and GetIqHeadRight
    /// return the addresses of the head's words at 0, 4 and 8.
    /// </summary>
    internal static unsafe std.mn._Node** GetIqHead(std.iq* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mn._Node**)head;
    }

    internal static unsafe std.mn._Node** GetIqHeadRight(std.iq* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mn._Node**)(head + 8);
    }

    internal static unsafe std.mn._Node** GetIqHeadLeft(std.iq* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mn._Node**)(head + 4);
    }

    internal static unsafe std.NativeValueBlock* GetJvValue(std.jv* value)
    {
        return (std.NativeValueBlock*)value;
    }

    internal static unsafe void FreeNg(std.ng* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe std.NativeSetBase* ReturnMy(std.NativeSetBase* value)
    {
        return value;
    }

    internal static unsafe sbyte* GetMoNodeColor(std.mo._Node* node)
    {
        return (sbyte*)((byte*)node + 45);
    }

    internal static unsafe std.NativeValueBlock* GetMoNodeValue(std.mo._Node* node)
    {
        return (std.NativeValueBlock*)((byte*)node + 12);
    }

    internal static unsafe std.mo._Node** GetMoNodeLeft(std.mo._Node* node)
    {
        return (std.mo._Node**)node;
    }

    internal static unsafe std.mo._Node** GetMoNodeRight(std.mo._Node* node)
    {
        return (std.mo._Node**)((byte*)node + 8);
    }

    internal static unsafe std.jy* GetMoNodeKey(std.mo._Node* node)
    {
        return (std.jy*)((byte*)node + 12);
    }

    /// <summary>
    /// Same steps as BeginIqIterator, with cai doing the lookup.
    /// </summary>
    internal static unsafe std.ir.iterator* BeginIrIterator(std.ir* tree, std.ir.iterator* result, std.NativeValueBlock* key)
    {
        std.mo._Node* node = cai(tree, key);
        *(int*)result = 0;
        *(std.mo._Node**)((byte*)result + 4) = node;
        if (tree == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)tree;
        return result;
    }

    /// <summary>
    /// Const form of BeginIrIterator, built with the same steps.
    /// </summary>
    internal static unsafe std.ir.const_iterator* BeginIrConstIterator(std.ir* tree, std.ir.const_iterator* result, std.NativeValueBlock* key)
    {
        std.mo._Node* node = cai(tree, key);
        *(int*)result = 0;
        *(std.mo._Node**)((byte*)result + 4) = node;
        if (tree == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)tree;
        return result;
    }

    internal static unsafe std.nq* EqualRangeIr(std.ir* tree, std.nq* result, std.NativeValueBlock* key)
    {
        // cag writes into result, and the same pointer is returned.
        cag(tree, result, key);
        return result;
    }

    /// <summary>
    /// Same erase loop as EraseIqTree: right recursion, left iteration, and a stop at a nonzero
    /// byte at offset 45.
    /// </summary>
    internal static unsafe void EraseIrTree(std.ir* tree, std.mo._Node* root)
    {
        while (*((sbyte*)root + 45) == 0)
        {
            EraseIrTree(tree, *(std.mo._Node**)((byte*)root + 8));
            std.mo._Node* left = *(std.mo._Node**)root;
            cve((std.NativeValueBlock*)((byte*)root + 12));
            delete(root);
            root = left;
        }
    }

    /// <summary>
    /// Head at tree offset 24; its words at 0, 4 and 8 are exposed by these three accessors.
    /// </summary>
    internal static unsafe std.mo._Node** GetIrHead(std.ir* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mo._Node**)head;
    }

    internal static unsafe std.mo._Node** GetIrHeadRight(std.ir* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mo._Node**)(head + 8);
    }

    internal static unsafe std.mo._Node** GetIrHeadLeft(std.ir* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mo._Node**)(head + 4);
    }

    internal static unsafe std.NativeValueBlock* GetJyValue(std.jy* value)
    {
        return (std.NativeValueBlock*)value;
    }

    internal static unsafe void FreeNr(std.nr* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe std.NativeListBase* ReturnNh(std.NativeListBase* value)
    {
        return value;
    }

    internal static unsafe sbyte* GetMpNodeColor(std.mp._Node* node)
    {
        return (sbyte*)((byte*)node + 45);
    }

    internal static unsafe std.NativeValueBlock* GetMpNodeValue(std.mp._Node* node)
    {
        return (std.NativeValueBlock*)((byte*)node + 12);
    }

    internal static unsafe std.mp._Node** GetMpNodeLeft(std.mp._Node* node)
    {
        return (std.mp._Node**)node;
    }

    internal static unsafe std.mp._Node** GetMpNodeRight(std.mp._Node* node)
    {
        return (std.mp._Node**)((byte*)node + 8);
    }

    internal static unsafe std.jy* GetMpNodeKey(std.mp._Node* node)
    {
        return (std.jy*)((byte*)node + 12);
    }

    internal static unsafe std.ns* EqualRangeIt(std.it* tree, std.ns* result, std.NativeValueBlock* key)
    {
        // cav writes into result, and the same pointer is returned.
        cav(tree, result, key);
        return result;
    }

    /// <summary>
    /// Same erase loop as EraseIqTree, for these nodes.
    /// </summary>
    internal static unsafe void EraseItTree(std.it* tree, std.mp._Node* root)
    {
        while (*((sbyte*)root + 45) == 0)
        {
            EraseItTree(tree, *(std.mp._Node**)((byte*)root + 8));
            std.mp._Node* left = *(std.mp._Node**)root;
            cve((std.NativeValueBlock*)((byte*)root + 12));
            delete(root);
            root = left;
        }
    }

    /// <summary>
    /// Head at tree offset 24, with words at 0, 4 and 8 as for the other trees.
    /// </summary>
    internal static unsafe std.mp._Node** GetItHead(std.it* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mp._Node**)head;
    }

    internal static unsafe std.mp._Node** GetItHeadRight(std.it* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mp._Node**)(head + 8);
    }

    internal static unsafe std.mp._Node** GetItHeadLeft(std.it* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mp._Node**)(head + 4);
    }

    internal static unsafe std.NativeValueBlock* GetJyValueAlt(std.jy* value)
    {
        return (std.NativeValueBlock*)value;
    }

    /// <summary>
    /// In these nodes the flag byte sits at offset 41 rather than 45; the links stay at 0 and 8 and
    /// the value at 12.
    /// </summary>
    internal static unsafe sbyte* GetMqNodeColor(std.mq._Node* node)
    {
        return (sbyte*)((byte*)node + 41);
    }

    internal static unsafe std.NativeValueBlock* GetMqNodeValue(std.mq._Node* node)
    {
        return (std.NativeValueBlock*)((byte*)node + 12);
    }

    internal static unsafe std.mq._Node** GetMqNodeLeft(std.mq._Node* node)
    {
        return (std.mq._Node**)node;
    }

    internal static unsafe std.mq._Node** GetMqNodeRight(std.mq._Node* node)
    {
        return (std.mq._Node**)((byte*)node + 8);
    }

    /// <summary>
    /// Returns result; the tree is not read.
    /// </summary>
    internal static unsafe std.NativeLockBase* ReturnIyLo(std.iy* tree, std.NativeLockBase* result)
    {
        return result;
    }

    internal static unsafe std.TreeComparerArg* ReturnIyEz(std.iy* tree, std.TreeComparerArg* result)
    {
        return result;
    }

    /// <summary>
    /// Same steps as BeginIqIterator, with cbl as the lookup.
    /// </summary>
    internal static unsafe std.iy.iterator* BeginIyIterator(std.iy* tree, std.iy.iterator* result, std.NativeValueBlock* key)
    {
        std.mq._Node* node = cbl(tree, key);
        *(int*)result = 0;
        *(std.mq._Node**)((byte*)result + 4) = node;
        if (tree == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)tree;
        return result;
    }

    /// <summary>
    /// Head at tree offset 24; only its words at 0 and 4 are exposed here.
    /// </summary>
    internal static unsafe std.mq._Node** GetIyHead(std.iy* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mq._Node**)head;
    }

    internal static unsafe std.mq._Node** GetIyHeadLeft(std.iy* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mq._Node**)(head + 4);
    }

    internal static unsafe std.NativeValueBlock* ReturnApValue(std.NativeValueBlock* value)
    {
        return value;
    }

    internal static unsafe void FreeNt(std.nt* owner)
    {
        delete(*(void**)owner);
    }

    /// <summary>
    /// These nodes use another layout: a first word at 0, links at 4 and 8, a value at 12, and two
    /// flag bytes at 20 and 21.
    /// </summary>
    internal static unsafe sbyte* GetMrNodeIsBlack(std.mr._Node* node)
    {
        return (sbyte*)((byte*)node + 20);
    }

    internal static unsafe sbyte* GetMrNodeIsLeaf(std.mr._Node* node)
    {
        return (sbyte*)((byte*)node + 21);
    }

    /// <summary>
    /// Returns the address of the word at 12, the same address GetMrNodeValue returns as another
    /// type.
    /// </summary>
    internal static unsafe int* GetMrNodeSize(std.mr._Node* node)
    {
        return (int*)((byte*)node + 12);
    }

    internal static unsafe std.mr._Node** GetMrNodeSelf(std.mr._Node* node)
    {
        return (std.mr._Node**)node;
    }

    internal static unsafe std.mr._Node** GetMrNodeLeft(std.mr._Node* node)
    {
        return (std.mr._Node**)((byte*)node + 4);
    }

    internal static unsafe std.mr._Node** GetMrNodeRight(std.mr._Node* node)
    {
        return (std.mr._Node**)((byte*)node + 8);
    }

    internal static unsafe std.ke* GetMrNodeValue(std.mr._Node* node)
    {
        return (std.ke*)((byte*)node + 12);
    }

    /// <summary>
    /// Head at tree offset 24, as for the other trees.
    /// </summary>
    internal static unsafe std.mr._Node** GetIoHead(std.io* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mr._Node**)head;
    }

    internal static unsafe std.mr._Node** GetIoHeadRight(std.io* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mr._Node**)(head + 8);
    }

    internal static unsafe std.mr._Node** GetIoHeadLeft(std.io* tree)
    {
        byte* head = *(byte**)((byte*)tree + 24);
        return (std.mr._Node**)(head + 4);
    }

    internal static unsafe int* ReturnKeInt(std.ke* value)
    {
        // Reinterprets the value block as its leading int.
        return (int*)value;
    }

    internal static unsafe void FreeOb(std.ob* owner)
    {
        delete(*(void**)owner);
    }

    internal static unsafe std.NativeQueueBase* ReturnNu(std.NativeQueueBase* value)
    {
        return value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGreaterInt(std.iz* comparer, int* left, int* right)
    {
        // The comparer argument is not read. For example, 5 and 3 give true, and 3 and 3 give
        // false.
        return *left > *right;
    }

    internal static unsafe void FreeOcNode(std.oc* allocator, std.mr._Node* node, uint count)
    {
        // Deletes the node in one call; the allocator and count arguments are not used.
        delete(node);
    }

    /// <summary>
    /// Has no effect.
    /// </summary>
    internal static unsafe void NoOpOcNode(std.oc* allocator, std.mr._Node* node)
    {
    }

    internal static unsafe void FreeOd(std.od* owner)
    {
        delete(*(void**)owner);
    }

    [SpecialName]
    internal static unsafe std.NativeTraitBase* AssignLx(std.NativeTraitBase* target, std.NativeTraitBase* source)
    {
        // Returns target without reading source.
        return target;
    }

    internal static unsafe void FreeResourceArray(std.NativeTraitBase* allocator, IMapResource** items, uint count)
    {
        // Deletes the whole array; the allocator and count arguments are not used.
        delete(items);
    }

    /// <summary>
    /// Builds an iterator from a known node instead of a lookup, with the same container-word steps
    /// as BeginIqIterator.
    /// </summary>
    internal static unsafe std.iq.iterator* InitIqIterator(std.iq.iterator* iterator, std.mn._Node* node, std.iq* tree)
    {
        *(int*)iterator = 0;
        *(std.mn._Node**)((byte*)iterator + 4) = node;
        if (tree == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)tree;
        return iterator;
    }

    internal static unsafe std.iq.iterator* AdvanceIqIterator(std.iq.iterator* iterator)
    {
        // Advances in place through cem, not through the bwm used by AdvanceIterator.
        cem((std.iq.const_iterator*)iterator);
        return iterator;
    }

    /// <summary>
    /// Const form of InitIqIterator, built with the same steps.
    /// </summary>
    internal static unsafe std.iq.const_iterator* InitIqConstIterator(std.iq.const_iterator* iterator, std.mn._Node* node, std.iq* tree)
    {
        *(int*)iterator = 0;
        *(std.mn._Node**)((byte*)iterator + 4) = node;
        if (tree == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)tree;
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IqIteratorsEqual(std.iq.const_iterator* left, std.iq.const_iterator* right)
    {
        int container = *(int*)left;
        if (container == 0 || container != *(int*)right)
        {
            _invalid_parameter_noinfo();
        }
        // Unlike the other iterator comparisons in this class, this returns true when the
        // positions at offset 4 match. The container check before it is the same.
        return *(int*)((byte*)left + 4) == *(int*)((byte*)right + 4);
    }

    internal static unsafe std.mn._Node* GetIqIteratorNode(std.iq.const_iterator* iterator)
    {
        // Reads the node stored at offset 4.
        return *(std.mn._Node**)((byte*)iterator + 4);
    }

    internal static unsafe uint CountLfElements(std.lf* vector)
    {
        // Returns 0 when no storage exists. Otherwise it returns the distance in pointers from
        // first to the field at offset 20, the end field AssignResourceVector uses as capacity,
        // rather than to the last pointer at 16. For example, a 32-byte gap of 4-byte pointers
        // gives 8.
        IMapResource** first = *(IMapResource***)((byte*)vector + 12);
        if (first == null)
        {
            return 0;
        }
        return (uint)(*(IMapResource***)((byte*)vector + 20) - first);
    }

    internal static unsafe std.iu* BeginLfIterator(std.lf* vector, std.iu* result)
    {
        // The container word is copied from the buffer's first word, and the position is the first
        // pointer at offset 12. If first is past last, _invalid_parameter_noinfo is called and the
        // fill continues.
        IMapResource** first = *(IMapResource***)((byte*)vector + 12);
        *(int*)result = 0;
        if (!(first <= *(IMapResource***)((byte*)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)vector;
        *(IMapResource***)((byte*)result + 4) = first;
        return result;
    }

    internal static unsafe std.iv* BeginLfConstIterator(std.lf* vector, std.iv* result)
    {
        // Const form of BeginLfIterator, with the same check and fill.
        IMapResource** first = *(IMapResource***)((byte*)vector + 12);
        *(int*)result = 0;
        if (!(first <= *(IMapResource***)((byte*)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)vector;
        *(IMapResource***)((byte*)result + 4) = first;
        return result;
    }

    internal static unsafe std.iu* EndLfIterator(std.lf* vector, std.iu* result)
    {
        // The end position is the last pointer at offset 16, after the same first-not-past-last
        // check. An empty buffer therefore gives begin and end iterators with the same position.
        IMapResource** last = *(IMapResource***)((byte*)vector + 16);
        *(int*)result = 0;
        if (!(*(IMapResource***)((byte*)vector + 12) <= last))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)vector;
        *(IMapResource***)((byte*)result + 4) = last;
        return result;
    }

    internal static unsafe std.iv* EndLfConstIterator(std.lf* vector, std.iv* result)
    {
        // Const form of EndLfIterator, with the same check and fill.
        IMapResource** last = *(IMapResource***)((byte*)vector + 16);
        *(int*)result = 0;
        if (!(*(IMapResource***)((byte*)vector + 12) <= last))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)vector;
        *(IMapResource***)((byte*)result + 4) = last;
        return result;
    }
}
