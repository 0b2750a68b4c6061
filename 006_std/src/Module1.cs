using ResourceManagement;

internal unsafe partial class Module1
{
    //
    // Описание: return exception messange
    //
    internal static sbyte* GetLogicErrorMessage(std.logic_error* h)
    {
        // The message text block starts 0xc bytes into the exception object.
        return cvc((std.ae*)((byte*)h + 0xc));
    }

    //
    // Описание: return exception messange
    //
    internal static sbyte* GetRuntimeErrorMessage(std.runtime_error* h)
    {
        return cvc((std.ae*)((byte*)h + 0xc));
    }

    //
    // Описание: Increment referrence counter
    //
    internal static int IncrementRefCount(RMObject* h)
    {
        *(int*)((byte*)h + 4) = *(int*)((byte*)h + 4) + 1;
        return *(int*)((byte*)h + 4);
    }

    //
    // Описание: Operator '=' for RMObject
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static RMObject* AssignRefCount(RMObject* h, /*[In]*/RMObject* s)
    {
        *(int*)((byte*)h + 4) = *(int*)((byte*)s + 4);
        return h;
    }

    //
    // Описание: Operator '=' for MetaData
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static MetaData* CopyMetaData(MetaData* h, /*[In]*/MetaData* s)
    {
        // The three value blocks at 0, 0x1c and 0x38 are each 0x1c bytes apart, which is the size
        // of one block.
        cvf((std.NativeValueBlock*)h, (std.NativeValueBlock*)s);
        cvf((std.NativeValueBlock*)((byte*)h + 0x1c), (std.NativeValueBlock*)((byte*)s + 0x1c));
        cvf((std.NativeValueBlock*)((byte*)h + 0x38), (std.NativeValueBlock*)((byte*)s + 0x38));
        return h;
    }

    //
    // Описание: Operator '=' for IMapResource
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static IMapResource* AssignMapResource(IMapResource* h, /*[In]*/IMapResource* s)
    {
        return h;
    }

    //
    // Описание: Operator '=' for IRMEventListener
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static IRMEventListener* AssignEventListener(IRMEventListener* h, /*[In]*/IRMEventListener* s)
    {
        return h;
    }

    //
    // Описание: Operator '=' for IMapResourceService
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static IMapResourceService* AssignMapResourceService(IMapResourceService* h, /*[In]*/IMapResourceService* s)
    {
        return h;
    }

    //
    // Описание: Operator '=' for IUriSchemeHandler
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static IUriSchemeHandler* AssignUriSchemeHandler(IUriSchemeHandler* h, /*[In]*/IUriSchemeHandler* s)
    {
        return h;
    }

    //
    // Описание: Operator '=' for ResourceLocator
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //The object has been modified.
    internal static ResourceLocator* AssignResourceLocator(ResourceLocator* h, /*[In]*/ResourceLocator* s)
    {
        return h;
    }

    //
    // Описание: Operator '=' for ResourceCollection
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static ResourceCollection* AssignResourceCollection(ResourceCollection* h, /*[In]*/ResourceCollection* s)
    {
        // Only the vector stored at offset 4 is copied, so other fields of h are left unchanged.
        AssignPointerVector((std.PointerVector*)((byte*)h + 4), (std.PointerVector*)((byte*)s + 4));
        return h;
    }

    //
    // Описание: Single object destructor.Calls ~ResourceCollection and then frees block.
    internal static void* DeleteResourceCollection(ResourceCollection* h, uint s)
    {
        asm(h);
        // Bit 0 of s asks for the memory to be freed after destruction. Without it, the object is
        // only destroyed, and the same pointer is returned either way.
        if ((s & 1u) != 0)
        {
            delete(h);
        }
        return h;
    }

    //
    // Описание: Operator '=' for IRMFactory
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static IRMFactory* AssignRMFactory(IRMFactory* h, /*[In]*/IRMFactory* s)
    {
        return h;
    }

    //
    // Описание: Operator '=' for GenericResourceService
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static GenericResourceService* CopyGenericResourceService(GenericResourceService* h, /*[In]*/GenericResourceService* s)
    {
        cvf((std.NativeValueBlock*)((byte*)h + 4), (std.NativeValueBlock*)((byte*)s + 4));
        cvf((std.NativeValueBlock*)((byte*)h + 0x20), (std.NativeValueBlock*)((byte*)s + 0x20));
        *((byte*)h + 0x3c) = *((byte*)s + 0x3c);
        return h;
    }

    //
    // Описание: Operator '=' for MapResource
    //
    // Параметры:
    //   lhs:
    //     [Аргумент данных] destination class
    //
    //   rhs:
    //     [Аргумент данных] Source class
    //
    //The object has been modified.
    internal static MapResource* CopyMapResource(MapResource* h, /*[In]*/MapResource* s)
    {
        *(int*)((byte*)h + 4) = *(int*)((byte*)s + 4);
        cvf((std.NativeValueBlock*)((byte*)h + 8), (std.NativeValueBlock*)((byte*)s + 8));
        cvf((std.NativeValueBlock*)((byte*)h + 0x24), (std.NativeValueBlock*)((byte*)s + 0x24));
        cvf((std.NativeValueBlock*)((byte*)h + 0x40), (std.NativeValueBlock*)((byte*)s + 0x40));
        cvf((std.NativeValueBlock*)((byte*)h + 0x5c), (std.NativeValueBlock*)((byte*)s + 0x5c));
        *((byte*)h + 0x78) = *((byte*)s + 0x78);
        *((byte*)h + 0x79) = *((byte*)s + 0x79);
        *(short*)((byte*)h + 0x7a) = *(short*)((byte*)s + 0x7a);
        *(short*)((byte*)h + 0x7c) = *(short*)((byte*)s + 0x7c);
        *(short*)((byte*)h + 0x7e) = *(short*)((byte*)s + 0x7e);
        return h;
    }

    //
    // Описание: Single object destructor.Calls ~MapResource and then frees block.
    internal static void* DeleteMapResource(MapResource* h, uint s)
    {
        arq(h);
        // Bit 0 of s selects freeing the block after destruction. Otherwise only the destructor
        // call runs.
        if ((s & 1u) != 0)
        {
            delete(h);
        }
        return h;
    }

    internal static std.NativeValueBlock* GetGenericUri(GenericResourceService* h)
    {
        return (std.NativeValueBlock*)((byte*)h + 4);
    }

    internal static std.NativeValueBlock* GetGenericDescription(GenericResourceService* h)
    {
        return (std.NativeValueBlock*)((byte*)h + 0x20);
    }

    internal static bool IsGenericFlagSet(GenericResourceService* h)
    {
        return *((byte*)h + 0x3c) != 0;
    }

    //
    // Описание: [Входной параметр] relative or absolute resource identifier
    //
    // Возвращает:
    //     [Входной параметр] 
    internal static std.NativeValueBlock* GetNameString(MapResource* h)
    {
        return (std.NativeValueBlock*)((byte*)h + 8);
    }

    //
    // Описание: [Входной параметр] unique name of the resource
    //
    // Возвращает:
    //     [Входной параметр] 
    internal static std.NativeValueBlock* GetUriString(MapResource* h)
    {
        return (std.NativeValueBlock*)((byte*)h + 0x24);
    }

    //
    // Описание: [Входной параметр] unique name of the resource
    //
    // Параметры:
    //   strUri:
    //     [Входной параметр] The new name of the resource.
    internal static void SetUri(MapResource* h, /*[In]*/std.NativeValueBlock* strUri)
    {
        cvf((std.NativeValueBlock*)((byte*)h + 0x24), strUri);
    }

    //
    // Описание: [Входной параметр] name of the named option.
    //
    // Возвращает:
    //     [Входной параметр] 
    internal static std.NativeValueBlock* GetLocalName(MapResource* h)
    {
        return (std.NativeValueBlock*)((byte*)h + 0x40);
    }

    //
    // Описание: [Входной параметр] name of the named option.
    //
    // Параметры:
    //   name:
    //     [Входной параметр] name of the named option.
    internal static void SetLocalName(MapResource* h, /*[In]*/std.NativeValueBlock* name)
    {
        cvf((std.NativeValueBlock*)((byte*)h + 0x40), name);
    }

    //
    // Описание: [Входной параметр] short textual description of the resource.
    //
    // Возвращает:
    //     [Входной параметр] short textual description of the resource.
    internal static std.NativeValueBlock* GetDescriptionString(MapResource* h)
    {
        return (std.NativeValueBlock*)((byte*)h + 0x5c);
    }

    //
    // Описание: [Входной параметр] short textual description of the resource.
    //
    // Параметры:
    //   strDesc:
    //     [Входной параметр] description of the resource.
    internal static void SetDescription(MapResource* h, /*[In]*/std.NativeValueBlock* strDesc)
    {
        cvf((std.NativeValueBlock*)((byte*)h + 0x5c), strDesc);
    }

    //
    // Описание: [Входной параметр] Whether the resource is URL, i.e.it is a complete resource and not just a
    //     segment.
    //
    // Возвращает:
    //     [Входной параметр] bool
    internal static bool IsUrl(MapResource* h)
    {
        return *((byte*)h + 0x78) != 0;
    }

    //
    // Описание: [Входной параметр] Whether the resource can be cloned
    //
    // Возвращает:
    //     [Входной параметр] 
    internal static bool IsClonable(MapResource* h)
    {
        return *((byte*)h + 0x79) != 0;
    }

    //
    // Описание: [Входной параметр] Whether the resource can be cloned
    //
    // Параметры:
    //   bIsClonable:
    //     [Входной параметр] Whether the resource can be cloned
    internal static void SetClonable(MapResource* h, /*[In]*/bool bIsClonable)
    {
        *(bool*)((byte*)h + 0x79) = bIsClonable;
    }

    //
    // Описание: [Входной параметр] Attempts to clones the resource.
    //
    // Параметры:
    //   rpClonedResource:
    //     [Входной параметр] The cloned resource or nullptr if the resource cannot be cloned.
    //
    // Возвращает:
    //     [Входной параметр] RM_OPERATION_NOT_SUPPORTED or RM_ERROR_AND_DONTASK
    internal static RMStatus GetClonedResource(MapResource* h, /*[Out]*/IMapResource** rpClonedResource)
    {
        *rpClonedResource = null;
        // The result is never a cloned resource. The flag only chooses which failure status is
        // returned, and the out pointer is always set to null first.
        return *((byte*)h + 0x79) != 0 ? RMStatus.RM_OPERATION_NOT_SUPPORTED : RMStatus.RM_ERROR_AND_DONTASK;
    }

    //
    // Описание: [Входной параметр] Whether the resource is URL, i.e.it is a complete resource and not just a
    //     segment.
    //
    // Параметры:
    //   isURL:
    //     [Входной параметр] Whether the resource is URL, i.e.it is a complete resource and not just a segment.
    internal static void SetUrlFlag(MapResource* h, /*[In]*/bool isURL)
    {
        *(bool*)((byte*)h + 0x78) = isURL;
    }

    //
    // Описание: [Входной параметр] Compares two resources for equivalence.
    //
    // Параметры:
    //   pOtherResource:
    //     [Входной параметр] Other resource
    //
    // Возвращает:
    //     [Входной параметр] CompareResult
    internal static CompareResult CompareResources(MapResource* h, /*[In]*/IMapResource* pOtherResource)
    {
        return CompareResult.RM_CMP_NOT_DEFINED;
    }

    //
    // Описание: [Входной параметр] Enumerates the references to this resource and changes them to point to the
    //     new URI.
    //
    // Параметры:
    //   relationType:
    //     [Входной параметр] type of relationships that should be repaired.null means all relationship types.
    //
    //   strOldUri:
    //     [Входной параметр] Identifies the resource that was relocated.
    //
    //   strNewUri:
    //     [Входной параметр] Identifies the new location of the moved resource.
    //
    // Возвращает:
    //     [Входной параметр] RM_OPERATION_NOT_SUPPORTED
    internal static RMStatus RelocateResource(MapResource* h, /*[In]*/std.NativeValueBlock* relationType, /*[In]*/std.NativeValueBlock* strOldUri, /*[In]*/std.NativeValueBlock* strNewUri)
    {
        return RMStatus.RM_OPERATION_NOT_SUPPORTED;
    }

    //
    // Описание: [Входной параметр] MapResource *
    internal static short GetMajorVersion(MapResource* h)
    {
        return *(short*)((byte*)h + 0x7a);
    }

    //
    // Описание: [Входной параметр] MapResource *
    //
    // Параметры:
    //   majorVersionNumber:
    //     [Входной параметр] unsigned short
    internal static void SetMajorVersion(MapResource* h, /*[In]*/short majorVersionNumber)
    {
        *(short*)((byte*)h + 0x7a) = majorVersionNumber;
    }

    //
    // Описание: [Входной параметр] MapResource *
    internal static short GetMinorVersion(MapResource* h)
    {
        return *(short*)((byte*)h + 0x7c);
    }

    //
    // Описание: [Входной параметр] MapResource *
    //
    // Параметры:
    //   minorVersionNumber:
    //     [Входной параметр] unsigned short
    internal static void SetMinorVersion(MapResource* h, /*[In]*/short minorVersionNumber)
    {
        *(short*)((byte*)h + 0x7c) = minorVersionNumber;
    }

    //
    // Описание: [Входной параметр] MapResource *
    internal static short GetRevision(MapResource* h)
    {
        return *(short*)((byte*)h + 0x7e);
    }

    //
    // Описание: [Входной параметр] MapResource *
    //
    // Параметры:
    //   revisionNumber:
    //     [Входной параметр] unsigned short
    internal static void SetRevision(MapResource* h, /*[In]*/short revisionNumber)
    {
        *(short*)((byte*)h + 0x7e) = revisionNumber;
    }

    //
    // Описание: using default construct/destruct, copy & assign from allocator
    //
    // Параметры:
    //   _Right:
    internal static std.PointerVector* AssignPointerVector(std.PointerVector* h, /*[In]*/std.PointerVector* _Right)
    {
        // Self-assignment is skipped, so the copies below never read from storage this call has
        // already freed or overwritten.
        if (h != _Right)
        {
            char** _Left;
            char** val = *(char***)((byte*)_Right + 0x10);
            char** val2 = *(char***)((byte*)_Right + 0xc);
            // The source element count is the pointer difference. A source with first at 0x1000
            // and last at 0x100c holds 3 elements.
            int num3 = (int)(val - val2);
            // An empty source empties this vector through atb and returns early. No copy or
            // allocation happens in that case.
            if (num3 == 0)
            {
                atb(h);
                return h;
            }
            char** _First = *(char***)((byte*)h + 0xc);
            int num2 = (int)(*(char***)((byte*)h + 0x10) - _First);
            // When the source fits in the elements already in use, it is copied over their front
            // and last is moved back to first + source count. No allocation is done.
            if ((uint)num3 <= (uint)num2)
            {
                CopyRangeForward(val2, val, _First);
                *(char***)((byte*)h + 0x10) = *(char***)((byte*)h + 0xc) + (*(char***)((byte*)_Right + 0x10) - *(char***)((byte*)_Right + 0xc));
                return h;
            }
            int num;
            // A null first means no storage, so the capacity is taken as zero.
            if (_First == null)
            {
                num = 0;
            }
            else
            {
                num = (int)(*(char***)((byte*)h + 0x14) - _First);
            }
            // When the source fits in the current capacity but is longer than the in-use count,
            // the first num2 source elements overwrite the live elements. The rest are then copied
            // into the spare capacity past last.
            if ((uint)num3 <= (uint)num)
            {
                char** rightFirst = *(char***)((byte*)_Right + 0xc);
                // _Left is the split point in the source: the elements before it overwrite live
                // slots, and the elements after it fill the spare slots.
                _Left = rightFirst + num2;
                CopyRangeForward(rightFirst, _Left, _First);
                *(char***)((byte*)h + 0x10) = CopyRangeBackward(h, _Left, *(char***)((byte*)_Right + 0x10), *(char***)((byte*)h + 0x10));
                return h;
            }
            // When the source exceeds the capacity, the old buffer is freed before the new one is
            // allocated, so its contents are lost even if the allocation below fails.
            if (_First != null)
            {
                delete(_First);
            }
            uint size = (uint)(*(char***)((byte*)_Right + 0x10) - *(char***)((byte*)_Right + 0xc));
            // AllocateVector resets all three pointers first. If it returns false, this vector is
            // left empty.
            if (AllocateVector(h, size))
            {
                *(char***)((byte*)h + 0x10) = CopyRangeBackward(h, *(char***)((byte*)_Right + 0xc), *(char***)((byte*)_Right + 0x10), *(char***)((byte*)h + 0xc));
            }
        }
        return h;
    }

    //
    // Описание: operator = for container_class_type
    //
    // Параметры:
    //   _Right:
    internal static ResourceReference* AssignResourceReference(ResourceReference* h, /*[In]*/ResourceReference* s)
    {
        *(int*)((byte*)h + 4) = *(int*)((byte*)s + 4);
        return h;
    }

    //
    // Описание: destroy element range
    internal static void DeleteVectorHolder(std.VectorHolder* h)
    {
        delete(*(void**)h);
    }

    //
    // Описание: return length of allocated storage
    internal static uint GetVectorSize(std.PointerVector* h)
    {
        char** val = *(char***)((byte*)h + 0xc);
        uint num;
        if (val == null)
        {
            num = 0;
        }
        else
        {
            // The value is the capacity (end of storage minus first), not the element count,
            // despite the name.
            num = (uint)(*(char***)((byte*)h + 0x14) - val);
        }
        return num;
    }

    //
    // Описание: return first element of nonmutable sequence
    internal static std.VectorIteratorBase* GetVectorBegin(std.PointerVector* h, std.VectorIteratorBase* s)
    {
        char** _Myfirst = *(char***)((byte*)h + 0xc);
        *(void**)s = null;
        // A first pointer past last means the vector is corrupt, and this is reported as an
        // invalid parameter.
        if (_Myfirst > *(char***)((byte*)h + 0x10))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)s = *(void**)h;
        *(char***)((byte*)s + 4) = _Myfirst;
        return s;
    }

    //
    // Описание: return one beyond last element of nonmutable sequence
    internal static std.VectorIteratorBase* GetVectorEnd(std.PointerVector* h, std.VectorIteratorBase* s)
    {
        char** ptr = *(char***)((byte*)h + 0x10);
        *(void**)s = null;
        // Same consistency check as the begin accessor: first must not be past last.
        if (*(char***)((byte*)h + 0xc) > ptr)
        {
            _invalid_parameter_noinfo();
        }
        *(void**)s = *(void**)h;
        *(char***)((byte*)s + 4) = ptr;
        return s;
    }

    //
    // Описание: return container size
    internal static uint GetVectorCapacity(std.PointerVector* h)
    {
        // The value is the element count (last minus first), not the capacity, despite the name.
        return (uint)(*(char***)((byte*)h + 0x10) - *(char***)((byte*)h + 0xc));
    }

    //
    // Описание: allocate NTWCT at a certain size
    //
    // Параметры:
    //   _Capacity:
    //     size to allocate
    internal static bool AllocateVector(std.PointerVector* h, uint _Capacity)
    {
        *(char***)((byte*)h + 0xc) = null;
        *(char***)((byte*)h + 0x10) = null;
        *(char***)((byte*)h + 0x14) = null;
        // A zero capacity leaves all three pointers null and returns false, which callers treat as
        // "nothing to copy".
        if (_Capacity == 0)
        {
            return false;
        }
        // Requests above 1073741823 elements go to atr before allocating. That limit times 4 bytes
        // per element fits in 32 bits.
        if (1073741823u < _Capacity)
        {
            atr();
        }
        char** _Ptr = att((std.NativeEmptyClass*)((byte*)h + 8), _Capacity);
        *(char***)((byte*)h + 0xc) = _Ptr;
        *(char***)((byte*)h + 0x10) = _Ptr;
        *(char***)((byte*)h + 0x14) = _Ptr + _Capacity;
        return true;
    }

    //
    // Описание: destroy [_First, _Last)
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to destroy
    //
    //   _Last:
    //     end of sequence to destroy
    internal static void ReleaseRange(std.PointerVector* h, /*[In]*/char** _First, /*[In]*/char** _Last)
    {
    }

    //
    // Описание: tidy NTWCT to empty
    internal static void ClearVector(std.PointerVector* h)
    {
        char** x = *(char***)((byte*)h + 0xc);
        if (x != null)
        {
            delete(x);
        }
        *(char***)((byte*)h + 0xc) = null;
        *(char***)((byte*)h + 0x10) = null;
        *(char***)((byte*)h + 0x14) = null;
    }

    //
    // Описание: construct with arguments
    internal static std.VectorHolder* CreateAuxContainer(std.VectorHolder* h, /*[In]*/std.NativeEmptyClass* _Al)
    {
        void* ptr = @new(4);
        std._Aux_cont* _Pnew;
        // This catch can only run if the null test or the store throws. The two-pointer delete it
        // calls does nothing.
        try
        {
            if (ptr != null)
            {
                *(void**)ptr = h;
                _Pnew = (std._Aux_cont*)ptr;
            }
            else
            {
                _Pnew = null;
            }
        }
        catch
        {
            // This is the placement form of delete, which frees nothing. The block from @new is
            // not released here.
            delete(ptr, ptr);
            throw;
        }
        *(std._Aux_cont**)h = _Pnew;
        return h;
    }

    //
    // Описание: destroy NTWCT container proxy
    internal static void DeleteContainerHolder(std.ContainerHolder* h)
    {
        delete(*(void**)h);
    }

    //
    // Описание: assign
    internal static std.NativeEmptyClass* AssignVectorAllocator(std.NativeEmptyClass* h, /*[In]*/std.NativeEmptyClass* s)
    {
        return h;
    }

    //
    // Описание: deallocate storage for _Ptr
    //
    // Параметры:
    //   _Ptr:
    //     pointer to deallocate
    internal static void DeallocateVectorBuffer(std.NativeEmptyClass* h, /*[In]*/char** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    //
    // Описание: return wrapped pointer
    internal static char* GetEnumeratorCurrent(ResourceCollection.ResourceEnumerator* h)
    {
        char* current = null;
        // The byte at 0x14 marks the enumeration as finished. After that, the current element is
        // null rather than a dereference of a spent iterator.
        if (*((byte*)h + 0x14) == 0)
        {
            current = *(char**)aud((std.VectorIteratorBase*)((byte*)h + 0xc));
        }
        return current;
    }

    //
    // Описание: mark the enumeration as finished
    internal static void MarkEnumeratorEnd(ResourceCollection.ResourceEnumerator* h)
    {
        *((sbyte*)h + 0x14) = 1;
    }

    //
    // Описание: return wrapped pointer
    internal static std.VectorIterator* GetVectorBegin(std.PointerVector* h, std.VectorIterator* s)
    {
        char** _Myfirst = *(char***)((byte*)h + 0xc);
        *(void**)s = null;
        if (_Myfirst > *(char***)((byte*)h + 0x10))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)s = *(void**)h;
        *(char***)((byte*)s + 4) = _Myfirst;
        return s;
    }

    //
    // Описание: return wrapped pointer
    internal static std.VectorIterator* GetVectorEnd(std.PointerVector* h, std.VectorIterator* s)
    {
        char** ptr = *(char***)((byte*)h + 0x10);
        *(void**)s = null;
        if (*(char***)((byte*)h + 0xc) > ptr)
        {
            _invalid_parameter_noinfo();
        }
        *(void**)s = *(void**)h;
        *(char***)((byte*)s + 4) = ptr;
        return s;
    }

    //
    // Описание: get maximum size of allocation
    internal static uint GetVectorMaxSize(std.PointerVector* h)
    {
        return 1073741823u;
    }

    //
    // Описание: construct NTWCT container object from _Other
    internal static std.ContainerHolder* CreateContainerHolder(std.ContainerHolder* h, /*[In]*/std.NativeEmptyClass* _Al)
    {
        void* ptr = @new(4);
        std._Aux_cont* _Pnew;
        try
        {
            if (ptr != null)
            {
                *(void**)ptr = h;
                _Pnew = (std._Aux_cont*)ptr;
            }
            else
            {
                _Pnew = null;
            }
        }
        catch
        {
            delete(ptr, ptr);
            throw;
        }
        *(std._Aux_cont**)h = _Pnew;
        return h;
    }

    //
    // Описание: destroy proxy pointer array
    internal static void DeleteIteratorHolder(std.IteratorHolder* h, std._Aux_cont* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    //
    // Описание: null iterator
    internal static std.VectorIterator* InitVectorIterator(std.VectorIterator* h)
    {
        *(void**)h = null;
        *(char***)((byte*)h + 4) = null;
        return h;
    }

    //
    // Описание: pointer construction from pointer _Ptr and 
    //
    // Параметры:
    //   _Ptr:
    //     pointer to element in container
    //
    //   _Pvector:
    //     pointer to NTWCT container
    internal static std.VectorIteratorBase* InitVectorIteratorBase(std.VectorIteratorBase* h, /*[In]*/char** _Ptr, std._Container_base_aux* _Pvector)
    {
        *(void**)h = null;
        // _Ptr must lie within [first, last] of the container. The end position is allowed, but
        // null containers and pointers outside that range are rejected.
        if (_Pvector == null || *(char***)((byte*)_Pvector + 0xc) > _Ptr || _Ptr > *(char***)((byte*)_Pvector + 0x10))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)h = *(void**)_Pvector;
        *(char***)((byte*)h + 4) = _Ptr;
        return h;
    }

    //
    // Описание: compare pointers for identity
    //
    // Параметры:
    //   _Right:
    //     right hand iterator to compare to
    internal static bool IsIteratorEqual(std.VectorIteratorBase* h, /*[In]*/std.VectorIteratorBase* _Right)
    {
        uint _Container = *(uint*)h;
        int num;
        bool _FInvalid;
        if (_Container == 0)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        // Comparing is only valid for iterators bound to a container, and only when both iterators
        // share the same container word.
        if ((num == 0) || ((_FInvalid = _Container != *(uint*)_Right) != false))
        {
            _invalid_parameter_noinfo();
        }
        return *(uint*)((byte*)h + 4) == *(uint*)((byte*)_Right + 4);
    }

    //
    // Описание: default construct proxy pointer array container
    internal static std.IteratorBaseHolder* InitIteratorHolder(std.IteratorBaseHolder* h)
    {
        *(int*)h = 0;
        return h;
    }

    //
    // Описание: default construct proxy pointer array iterator container
    internal static std.IteratorTagHolder* InitIteratorTagHolder(std.IteratorTagHolder* h)
    {
        *(int*)h = 0;
        return h;
    }

    //
    // Описание: get maximum size of allocation
    internal static uint GetAllocatorMaxSize(std.NativeEmptyClass* h)
    {
        return 1073741823u;
    }

    //
    // Описание: pointer construction from pointer _Ptr and 
    //
    // Параметры:
    //   _Ptr:
    //     pointer to element in container
    //
    //   _Pvector:
    //     pointer to NTWCT container
    internal static std.VectorIterator* InitVectorIterator(std.VectorIterator* h, /*[In]*/char** _Ptr, std._Container_base_aux* _Pvector)
    {
        *(void**)h = null;
        // Same bounds rule as the base iterator form: _Ptr must lie within [first, last] of a
        // non-null container.
        if (_Pvector == null || *(char***)((byte*)_Pvector + 0xc) > _Ptr || _Ptr > *(char***)((byte*)_Pvector + 0x10))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)h = *(void**)_Pvector;
        *(char***)((byte*)h + 4) = _Ptr;
        return h;
    }

    //
    // Описание: pointer construction from null pointer
    internal static std.VectorIteratorBase* InitVectorIteratorBase(std.VectorIteratorBase* h)
    {
        *(void**)h = null;
        *(char***)((byte*)h + 4) = null;
        return h;
    }

    //
    // Описание: compare pointers for identity
    //
    // Параметры:
    //   _Right:
    //     right hand iterator to compare to
    internal static bool IsIteratorNotEqual(std.VectorIteratorBase* h, /*[In]*/std.VectorIteratorBase* _Right)
    {
        uint _Container = *(uint*)h;
        int num;
        bool _FInvalid;
        if (_Container == 0)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        // Same container rule as equality: the iterator must be bound to a container, and both
        // iterators must share it.
        if ((num == 0) || ((_FInvalid = _Container != *(uint*)_Right) != false))
        {
            _invalid_parameter_noinfo();
        }
        return !(*(uint*)((byte*)h + 4) == *(uint*)((byte*)_Right + 4));
    }

    //
    // Описание: copy a NTWCT to _Dest from [_First, at _Dest
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to move
    //
    //   _Last:
    //     end of sequence to move
    //
    //   _Dest:
    //     beginning of destination sequence
    //
    // Возвращает:
    //     one past last element copied
    internal static char** CopyRangeForward(/*[In]*/char** _First, /*[In]*/char** _Last, char** _Dest)
    {
        // The byte count is element count times 4, for 4-byte pointers. Copying 3 elements moves
        // 12 bytes and returns _Dest + 12.
        int size = (int)(_Last - _First);
        int num = size * 4;
        char** ptr = (char**)((byte*)_Dest + num);
        if (size > 0)
        {
            // memmove_s is used so that overlapping source and destination ranges still copy
            // correctly.
            memmove_s(_Dest, (uint)num, _First, (uint)num);
        }
        return ptr;
    }

    //
    // Описание: copy a [_First, _Last) to _Dest, container size
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to move
    //
    //   _Last:
    //     end of sequence to move
    //
    //   _Dest:
    //     beginning of destination sequence
    //
    // Возвращает:
    //     one past last element copied
    internal static char** CopyRangeBackward(std.PointerVector* h, /*[In]*/char** _First, /*[In]*/char** _Last, char** _Dest)
    {
        // This uses unsigned arithmetic. A _Last before _First wraps to a huge count instead of
        // going negative.
        uint num = (uint)(_Last - _First);
        uint num2 = num * 4;
        char** ptr = (char**)((byte*)_Dest + num2);
        if (num > 0)
        {
            memmove_s(_Dest, num2, _First, num2);
        }
        return ptr;
    }

    //
    // Описание: destroy [_First, _Last)
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to destroy
    //
    //   _Last:
    //     end of sequence to destroy
    internal static void DestroyRange(/*[In]*/char** _First, /*[In]*/char** _Last, std.NativeEmptyClass* _Al)
    {
    }

    //
    // Описание: default construct
    internal static std.IteratorHolder* AssignIteratorHolder(std.IteratorHolder* h, std.NativeEmptyClass* s)
    {
        return h;
    }

    //
    // Описание: dereference iterator
    internal static char** DereferenceIterator(/*[In]*/char*** _It)
    {
        return *_It;
    }

    //
    // Описание: tag for random-access iterators
    internal static std.random_access_iterator_tag* AssignRandomAccessTag(std.random_access_iterator_tag* h, /*[In]*/char*** s, /*[In]*/char*** t)
    {
        return h;
    }

    //
    // Описание: categorize at compile time
    internal static std._Scalar_ptr_iterator_tag CreateScalarPointerTag(/*[In]*/char*** h, /*[In]*/char*** s)
    {
        std._Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = default(std._Scalar_ptr_iterator_tag);
        return _Scalar_ptr_iterator_tag;
    }

    //
    // Описание: copy a [_First, at _Dest
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to move
    //
    //   _Last:
    //     end of sequence to move
    //
    //   _Dest:
    //     beginning of destination sequence
    //
    // Возвращает:
    //     one past last element copied
    internal static char** CopyRangeScalar(/*[In]*/char** _First, /*[In]*/char** _Last, char** _Dest, std.random_access_iterator_tag __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        int size = (int)(_Last - _First);
        int num = size * 4;
        char** ptr = (char**)((byte*)_Dest + num);
        if (size > 0)
        {
            memmove_s(_Dest, (uint)num, _First, (uint)num);
        }
        return ptr;
    }

    //
    // Описание: copy a [_First, _Last) to _Dest
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to move
    //
    //   _Last:
    //     end of sequence to move
    //
    //   _Dest:
    //     beginning of destination sequence
    //
    // Возвращает:
    //     one past last element copied
    internal static char** CopyRangeWithAllocator(/*[In]*/char** _First, /*[In]*/char** _Last, char** _Dest, std.NativeEmptyClass* _Al)
    {
        uint size = (uint)(_Last - _First);
        uint num = size * 4;
        char** ptr = (char**)((byte*)_Dest + num);
        if (size > 0)
        {
            memmove_s(_Dest, num, _First, num);
        }
        return ptr;
    }

    //
    // Описание: destroy [_First, _Last)
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to destroy
    //
    //   _Last:
    //     end of sequence to destroy
    internal static void DestroyRange(/*[In]*/char** _First, /*[In]*/char** _Last, std.NativeEmptyClass* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    //
    // Описание: dereference pointer
    internal static char** GetIteratorPointerFromBase(/*[In]*/std.VectorIteratorBase* _It)
    {
        return *(char***)((byte*)_It + 4);
    }

    //
    // Описание: categorize at compile time
    internal static std._Scalar_ptr_iterator_tag CreateScalarTagFromBase(/*[In]*/std.VectorIteratorBase* h, /*[In]*/char*** s)
    {
        std._Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = default(std._Scalar_ptr_iterator_tag);
        return _Scalar_ptr_iterator_tag;
    }

    //
    // Описание: copy a [_First, _Last) to _Dest, container size
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to move
    //
    //   _Last:
    //     end of sequence to move
    //
    //   _Dest:
    //     beginning of destination sequence
    //
    // Возвращает:
    //     one past last element copied
    internal static char** CopyRangeCheckedBase(/*[In]*/char** _First, /*[In]*/char** _Last, char** _Dest, /*[In]*/std.NativeEmptyClass* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        uint size = (uint)(_Last - _First);
        uint num = size * 4;
        char** ptr = (char**)((byte*)_Dest + num);
        if (size > 0)
        {
            memmove_s(_Dest, num, _First, num);
        }
        return ptr;
    }

    //
    // Описание: get base iterator from potentially n.t.wrapped iterator
    internal static char** DereferenceIterator(/*[In]*/char*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        return *_It;
    }

    //
    // Описание: copy a [_First, _Last) to _Dest, container size
    //
    // Параметры:
    //   _First:
    //     beginning of sequence to move
    //
    //   _Last:
    //     end of sequence to move
    //
    //   _Dest:
    //     beginning of destination sequence
    //
    // Возвращает:
    //     one past last element copied
    internal static char** CopyRangeCheckedAlt(/*[In]*/char** _First, /*[In]*/char** _Last, char** _Dest, /*[In]*/std.NativeEmptyClass* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        uint size = (uint)(_Last - _First);
        uint num = size * 4;
        char** ptr = (char**)((byte*)_Dest + num);
        if (size > 0)
        {
            memmove_s(_Dest, num, _First, num);
        }
        return ptr;
    }

    //
    // Описание: get base iterator from potentially n.t.wrapped iterator
    internal static char** GetDifferentIteratorPointer(/*[In]*/std.VectorIteratorBase* _It, std._Different_checked_iterator_base_type_tag __unnamed001)
    {
        return *(char***)((byte*)_It + 4);
    }

    //
    // Описание: get element pointed to
    internal static char** GetIteratorContainerPointer(/*[In]*/std.VectorIteratorBase* h)
    {
        return *(char***)((byte*)h + 4);
    }

    //
    // Описание: represent container object
    internal static std._Container_base_aux* GetContainerFromAux(std._Aux_cont* h)
    {
        return *(std._Container_base_aux**)h;
    }

    //
    // Описание: default construct
    internal static std._Iterator_base_aux* InitIteratorBaseAux(std._Iterator_base_aux* h)
    {
        *(int*)h = 0;
        return h;
    }

    //
    // Описание: pointer dereferencing for iterators with container_pointer_ptr_type.
    //
    // Параметры:
    //   _Other:
    //     right hand iterator to compare to
    internal static bool IteratorEquals(std._Iterator_base_aux* h, /*[In]*/std._Iterator_base_aux* _Other)
    {
        return *(int*)h == *(int*)_Other;
    }

    //
    // Описание: TEST object has valid parentage
    internal static bool IteratorIsNotEnd(std._Iterator_base_aux* h)
    {
        return *(int*)h != 0;
    }

    //
    // Описание: set parent pointer to _Pcont
    //
    // Параметры:
    //   _Pcont:
    //     pointer to container
    internal static void SetIteratorContainer(std._Iterator_base_aux* h, /*[In]*/std._Container_base_aux* _Pcont)
    {
        *(int*)h = *(int*)_Pcont;
    }

    //
    // Описание: construct
    internal static std._Aux_cont* SetAuxContainer(std._Aux_cont* h, /*[In]*/std._Container_base_aux* _Pcont)
    {
        std._Container_base_aux** kk = (std._Container_base_aux**)h;
        *kk = _Pcont;
        return h;
    }

    //
    // Описание: placement delete; nothing to free.
    internal static void delete(void* h, void* s)
    {
    }

    //
    // Описание: single object placement allocation
    //
    // Возвращает:
    //     memory
    internal static void* AllocateAtPlacement(uint __unnamed000, void* _Where)
    {
        return _Where;
    }

    //
    // Описание: do container proxy operation
    internal static std._Container_base_aux* GetContainerBase(std._Container_base_aux* h)
    {
        return h;
    }

    //
    // Описание: do container proxy operation
    internal static void ResetContainerBase(std._Container_base_aux* h)
    {
    }

    //
    // Описание: return the resource manager for the factory id
    internal static ResourceManager* GetRM(char* wchRMFactoryId)
    {
        // The factory id is passed to bad unchanged, with no null check.
        return GetResourceManager(wchRMFactoryId);
    }

    //
    // Описание: using default construct/destruct, copy & assign from allocator
    //
    // Параметры:
    //   _Right:
    internal static NativeEnumerator* AssignResourceHandle(NativeEnumerator* h, /*[In]*/NativeEnumerator* s)
    {
        *(int*)((byte*)h + 4) = *(int*)((byte*)s + 4);
        return h;
    }

    //
    // Описание: do container proxy operation
    internal static std._Container_base_aux* AssignContainerBase(std._Container_base_aux* h, std._Container_base_aux* s)
    {
        return h;
    }

    //
    // Описание: return iterator at the head node
    internal static std.TreeMap.iterator* GetMapBeginIterator(std.TreeMap* h, std.TreeMap.iterator* s)
    {
        *(int*)s = *(int*)h;
        *(int*)((byte*)s + 4) = *(int*)((byte*)h + 0x18);
        return s;
    }

    //
    // Описание: compare pointers for identity
    //
    // Параметры:
    //   _Right:
    //     right hand iterator to compare to
    internal static bool IsConstIteratorEqual(std.TreeMap.const_iterator* h, /*[In]*/std.TreeMap.const_iterator* _Right)
    {
        uint x = *(uint*)h;
        int num;
        bool _FInvalid;
        if (x == 0)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        // Tree iterators follow the same rule: a null container word or a different container is
        // reported before the nodes are compared.
        if ((num == 0) || ((_FInvalid = x != *(uint*)_Right) != false))
        {
            _invalid_parameter_noinfo();
        }
        // This returns true when the nodes differ, so the name does not match the result.
        return !(*(uint*)((byte*)h + 4) == *(uint*)((byte*)_Right + 4));
    }

    //
    // Описание: destroy element range
    internal static void DeleteTreeNodeHolder(std.TreeNodeHolder* h)
    {
        delete(*(void**)h);
    }

    //
    // Описание: destroy element range
    internal static void DeleteTreeNodeHolderB(std.TreeNodeHolderB* h)
    {
        delete(*(void**)h);
    }

    //
    // Описание: destroy element range
    internal static void DeleteTreeSet(std.TreeSet* h)
    {
        delete(*(void**)h);
    }

    //
    // Описание: destroy element range
    internal static void DeleteTreeHolderG(std.TreeHolderG* h)
    {
        delete(*(void**)h);
    }

    //
    // Описание: get pointer to key value
    internal static std.NativeValueBlock* GetNodeValue(std.TreeSet._Node* _Pnode)
    {
        // Node values start after the three link pointers (left, right, parent), at byte 12.
        return (std.NativeValueBlock*)((byte*)_Pnode + 12);
    }

    //
    // Описание: [Входной параметр] iterator
    //
    // Параметры:
    //   _Keyval:
    //     [In] The _Keyval parameter is a key value to be searched for in the map.
    internal static std.TreeMap.iterator* FindMapIterator(std.TreeMap* h, std.TreeMap.iterator* s, /*[In]*/std.NativeValueBlock* _Keyval)
    {
        std.TreeSet._Node* val = axk(h, _Keyval);
        *(int*)s = 0;
        *(std.TreeSet._Node**)((byte*)s + 4) = val;
        // The node is looked up through h before this null check, so the check does not guard that
        // lookup.
        if (h == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)s = *(int*)h;
        return s;
    }

    //
    // Описание: [Входной параметр] pair<iterator, bool>
    //
    // Параметры:
    //   _Keyval:
    //     [In] The _Keyval parameter is a key value to be inserted into the map.
    internal static std.TreeInsertResult* InsertMapEntry(std.TreeMap* h, std.TreeInsertResult* s, /*[In]*/std.NativeValueBlock* _Keyval)
    {
        axh(h, s, _Keyval);
        return s;
    }

    //
    // Описание: destroy element range
    internal static void DeleteTreeHolderP(std.TreeHolderP* h)
    {
        delete(*(void**)h);
    }

    //
    // Описание: default construct using _Al
    internal static std.NativeFacetBase* InitFacetBase(std.NativeFacetBase* h)
    {
        return h;
    }

    //
    // Описание: test if _Left precedes _Right
    //
    // Параметры:
    //   _Left:
    //     [In] _Left parameter 
    //
    //   _Right:
    //     [In] _Right parameter
    //
    // Возвращает:
    //     True or false.
    internal static bool CompareMapKeys(std.TreeComparerArg* h, /*[In]*/std.NativeValueBlock* _Left, /*[In]*/std.NativeValueBlock* _Right)
    {
        return cvl(_Left, _Right);
    }

    //
    // Описание: construct pointer iterator from pointer with container
    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter 
    //
    //   _Plist:
    //     [In] _Plist parameter 
    internal static std.TreeMap.iterator* InitMapIterator(std.TreeMap.iterator* h, /*[In]*/std.TreeSet._Node* _Pnode, std.TreeMap* _Plist)
    {
        *(int*)h = 0;
        *(std.TreeSet._Node**)((byte*)h + 4) = _Pnode;
        if (_Plist == null)
        {
            // The node is stored first, and the container word only after the null check.
            _invalid_parameter_noinfo();
        }
        *(int*)h = *(int*)_Plist;
        return h;
    }

    //
    // Описание: compare pointers for identity
    //
    // Параметры:
    //   _Right:
    //     right hand iterator to compare to
    internal static bool IsConstIteratorNotEqual(std.TreeMap.const_iterator* h, /*[In]*/std.TreeMap.const_iterator* _Right)
    {
        uint _Container = *(uint*)h;
        int num;
        bool _FInvalid;
        if (_Container == 0)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if ((num == 0) || ((_FInvalid = _Container != *(uint*)_Right) != false))
        {
            _invalid_parameter_noinfo();
        }
        // This returns true when the nodes are equal, so the name does not match the result.
        return *(uint*)((byte*)h + 4) == *(uint*)((byte*)_Right + 4);
    }

    //
    // Описание: return the node pointed to
    internal static std.TreeSet._Node* GetConstIteratorNode(std.TreeMap.const_iterator* h)
    {
        return *(std.TreeSet._Node**)((byte*)h + 4);
    }

    //
    // Описание: get reference to isnil value
    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter
    internal static sbyte* GetNodeIsNilPointer(std.TreeSet._Node* _Pnode)
    {
        // The is-nil flag sits at byte 69 of a node, just after the color byte at 68.
        return (sbyte*)((byte*)_Pnode + 69);
    }

    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter
    internal static std.TreeSet._Node** GetNodeLeftPointer(std.TreeSet._Node* _Pnode)
    {
        return (std.TreeSet._Node**)_Pnode;
    }

    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter
    internal static std.TreeSet._Node** GetNodeRightPointer(std.TreeSet._Node* _Pnode)
    {
        return (std.TreeSet._Node**)((byte*)_Pnode + 4);
    }

    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter
    internal static std.TreeSet._Node** GetNodeParentPointer(std.TreeSet._Node* _Pnode)
    {
        return (std.TreeSet._Node**)((byte*)_Pnode + 8);
    }

    //
    // Описание: get reference to value
    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter
    //
    // Возвращает:
    //     [In] 
    internal static std.TreeNodeValue* GetNodeValueField(std.TreeSet._Node* _Pnode)
    {
        return (std.TreeNodeValue*)((byte*)_Pnode + 12);
    }

    //
    // Описание: return length of sequence
    internal static uint GetMapSize(std.TreeMap* h)
    {
        // The element count is kept at offset 0x1c, next to the header pointer at 0x18.
        return *(uint*)((byte*)h + 0x1c);
    }

    //
    // Описание: get end node of tree
    internal static std.TreeSet._Node** GetMapHeadPointer(std.TreeMap* h)
    {
        // The header node pointer is at offset 0x18. The value returned is the address of its
        // third pointer field, at +8.
        return (std.TreeSet._Node**)(*(byte**)((byte*)h + 0x18) + 8);
    }

    //
    // Параметры:
    //   _Val:
    //     [In] _Val parameter
    internal static std.NativeValueBlock* GetValueAsString(/*[In]*/std.TreeNodeValue* _Val)
    {
        return (std.NativeValueBlock*)_Val;
    }

    //
    // Описание: using default construct/destruct, copy & assign from allocator
    //
    // Параметры:
    //   _Right:
    internal static std.NativeFacetBase* AssignFacetBase(std.NativeFacetBase* h, /*[In]*/std.NativeFacetBase* s)
    {
        return h;
    }

    //
    // Описание: destroy element range
    internal static void DeleteNodeBuffer(std.TreeNodeAllocator* h, /*[In]*/std.TreeSet._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    //
    // Описание: destroy pointer to node
    //
    // Параметры:
    //   _Ptr:
    //     [In] _Ptr parameter 
    internal static void ReleaseNodeArray(std.TreeNodePointerHolder* h, /*[In]*/std.TreeSet._Node** _Ptr)
    {
    }

    //
    // Описание: null iterator
    internal static std.TreeMap.const_iterator* InitConstIterator(std.TreeMap.const_iterator* h)
    {
        *(int*)h = 0;
        *(int*)((byte*)h + 4) = 0;
        return h;
    }

    //
    // Описание: construct pointer iterator from pointer with container
    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter 
    //
    //   _Plist:
    //     [In] _Plist parameter 
    internal static std.TreeMap.const_iterator* InitConstIterator(std.TreeMap.const_iterator* h, /*[In]*/std.TreeSet._Node* _Pnode, std.TreeMap* _Plist)
    {
        *(int*)h = 0;
        *(std.TreeSet._Node**)((byte*)h + 4) = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)h = *(int*)_Plist;
        return h;
    }

    //
    // Описание: step the iterator forward
    internal static std.TreeMap.const_iterator* IncrementConstIterator(std.TreeMap.const_iterator* h)
    {
        ayk(h);
        return h;
    }

    //
    // Описание: step the iterator back
    internal static std.TreeMap.const_iterator* DecrementConstIterator(std.TreeMap.const_iterator* h)
    {
        ayj(h);
        return h;
    }

    internal static std.TreeIteratorHolderT* InitTreeIteratorHolderT(std.TreeIteratorHolderT* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal static std.TreeIteratorHolderU* InitTreeIteratorHolderU(std.TreeIteratorHolderU* h)
    {
        *(int*)h = 0;
        return h;
    }

    //
    // Описание: get reference to color
    //
    // Параметры:
    //   _Pnode:
    //     [In] _Pnode parameter
    internal static sbyte* GetNodeColorPointer(std.TreeSet._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 68);
    }

    //
    // Описание: get maximum size of allocation
    internal static uint GetMapMaxSize(std.TreeMap* h)
    {
        // This is a fixed element limit for the tree, not one computed from the node size.
        return 76695844u;
    }

    internal static std.TreeSet._Node** GetMapHeadNode(std.TreeMap* h)
    {
        return (std.TreeSet._Node**)(*(byte**)((byte*)h + 0x18));
    }

    //
    // Описание: get header of tree
    internal static std.TreeSet._Node** GetMapSentinelPointer(std.TreeMap* h)
    {
        // The address of the header node's second pointer field, at +4.
        return (std.TreeSet._Node**)(*(byte**)((byte*)h + 0x18) + 4);
    }

    //
    // Описание: increment iterator
    internal static std.TreeMap.iterator* IncrementIterator(std.TreeMap.iterator* h)
    {
        // This steps a mutable iterator with ayk, which is the same call the const increment
        // helper uses.
        ayk((std.TreeMap.const_iterator*)h);
        return h;
    }

    //
    // Описание: tree construction from allocator _Al
    //
    // Параметры:
    //   _Al:
    //     allocator to use
    //
    //   _Pred:
    //     comparison function to use
    internal static std.TreeSet* CreateMapWithComparer(std.TreeSet* h, /*[In]*/std.TreeComparerArg* _Parg, std.NativeFacetBase* _Al)
    {
        void* _pNew;
        _pNew = @new(4);
        std._Aux_cont* _pAuxCont = (std._Aux_cont*)_pNew;
        std._Aux_cont* _Pnew;
        try
        {
            if (_pNew != null)
            {
                *(void**)_pNew = h;
                _Pnew = _pAuxCont;
            }
            else
            {
                _Pnew = null;
            }
        }
        catch
        {
            // Only the placement delete runs here, so the 4-byte block is not freed if the code
            // above throws.
            delete(_pAuxCont, _pNew);
            throw;
        }
        *(std._Aux_cont**)h = _Pnew;
        return h;
    }
}
