/*
 * Implements a native ResourceManager facade as static functions over raw pointers, plus the
 * containers it uses: a vector of IMapResource pointers, a tree-based map keyed by string blocks
 * with its iterators and node accessors, and small allocator and proxy constructors.
 * CreateResourceManager must run first, because it stores the ResourceManagerImp pointer in the
 * manager's first field. The facade methods later read that field and pass their remaining
 * arguments on to a helper. Iterators hold an owner word at offset 0 and a position at offset 4,
 * and their checks report an invalid parameter when the owner is zero or differs. The vector keeps
 * its first, last and end-of-storage pointers at offsets 12, 16 and 20, and all layouts assume
 * 4-byte pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Returns the same fixed constant for any self; the argument is never read.
	/// </summary>
	unsafe internal static uint GetVersionCode(std.NativeFacetBase* self) => 0x04924924U;

	/// <summary>
	/// Copies the node pointer held in *_Val into *_Ptr, skipping the write when the destination
	/// slot is null; self plays no part.
	/// </summary>
	unsafe internal static void CopyNodeLink(std.TreeNodePointerHolder* self, std.TreeSet._Node** _Ptr, std.TreeSet._Node** _Val)
	{
		if (_Ptr != (std.TreeSet._Node**)System.IntPtr.Zero) *_Ptr = *_Val;
	}

	unsafe internal static std.TreeHolderG* InitContainerFromParg(std.TreeHolderG* self, std.TreeComparerArg _Parg, std.NativeFacetBase* _Al)
	{
		void* memory = (void*)@new(4U);
		std._Aux_cont* container;
		std._Aux_cont* allocated = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != (void*)System.IntPtr.Zero)
			{
				*(std.TreeHolderG**)memory = self;
				container = (std._Aux_cont*)memory;
			}
			else
			{
				container = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed) delete(allocated, memory);
		}
		*(std._Aux_cont**)(self + 0) = container;

		return self;
	}

	/// <summary>
	/// Follows the same proxy pattern as InitContainerFromParg: a 4-byte block pointing back at
	/// self, with its address stored at self's offset 0 and null stored there if allocation
	/// returned null.
	/// </summary>
	unsafe internal static std.TreeHolderP* InitContainerFromAlloc(std.TreeHolderP* self, std.NativeFacetBase* _Al)
	{
		void* memory = (void*)@new(4U);
		std._Aux_cont* container;
		std._Aux_cont* allocated = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != (void*)System.IntPtr.Zero)
			{
				*(std.TreeHolderP**)memory = self;
				container = (std._Aux_cont*)memory;
			}
			else
			{
				container = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed) delete(allocated, memory);
		}
		*(std._Aux_cont**)(self + 0) = container;

		return self;
	}

	/// <summary>
	/// Passes a default bidirectional_iterator_tag to azg together with the range and the offset
	/// pointer, so the azg overload that takes that tag is the one called.
	/// </summary>
	unsafe internal static void CallIteratorRange(std.TreeMap.iterator _First, std.TreeMap.iterator _Last, uint* _Off)
	{
		std.bidirectional_iterator_tag category = default(std.bidirectional_iterator_tag);

		azg(_First, _Last, _Off, category);
	}

	/// <summary>
	/// Swaps the two bytes. When both pointers are equal the writes are skipped entirely.
	/// </summary>
	unsafe internal static void SwapBytes(sbyte* _Left, sbyte* _Right)
	{
		if (_Left != _Right)
		{
			sbyte temp = *_Left;
			{
				*_Left = *_Right;
				*_Right = temp;
			}
		}
	}

	/// <summary>
	/// Does nothing with the slot it is given.
	/// </summary>
	unsafe internal static void ReleaseNodeLink(std.TreeSet._Node** _Ptr)
	{
	}

	/// <summary>
	/// Returns self unchanged; the allocator argument is ignored. The same holds for
	/// AcceptFrameAllocator and BindAllocator below.
	/// </summary>
	unsafe internal static std.TreeNodePointerHolder* AcceptAllocator(std.TreeNodePointerHolder* self, std.NativeFacetBase* allocator) => self;

	unsafe internal static std.TreeNodeAllocator* AcceptFrameAllocator(std.TreeNodeAllocator* self, std.NativeFacetBase* allocator) => self;

	/// <summary>
	/// Behaves like CopyNodeLink without a holder: it copies *_Val into *_Ptr only when _Ptr is
	/// non-null.
	/// </summary>
	unsafe internal static void CopyLinkPointer(std.TreeSet._Node** _Ptr, std.TreeSet._Node** _Val)
	{
		if (_Ptr != (std.TreeSet._Node**)System.IntPtr.Zero) *_Ptr = *_Val;
	}

	unsafe internal static std.IteratorHolder* BindAllocator(std.IteratorHolder* self, std.NativeFacetBase* allocator) => self;

	/// <summary>
	/// Returns self without reading the iterator.
	/// </summary>
	unsafe internal static std.bidirectional_iterator_tag* TagIteratorCategory(std.bidirectional_iterator_tag* self, std.TreeMap.iterator* iterator) => self;

	/// <summary>
	/// Advances through ayk by viewing the same storage as a const_iterator. This relies on the
	/// mutable and const iterators sharing one layout, then returns the original pointer.
	/// </summary>
	unsafe internal static std.TreeMap.iterator* ToConstIteratorRef(std.TreeMap.iterator* self)
	{
		ayk((std.TreeMap.const_iterator*)self);
		return self;
	}

	/// <summary>
	/// This method and the other fourteen NotifyListenerStage methods have empty bodies, so calling
	/// any of them has no effect on the listener or the arguments.
	/// </summary>
	unsafe internal static void NotifyListenerStage01(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage02(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage03(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage04(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage05(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage06(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage07(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage08(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage09(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage10(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage11(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage12(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage13(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage14(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	unsafe internal static void NotifyListenerStage15(ResourceManagement.IRMEventListener* self, ResourceManagement.RMEventArgs* args)
	{
	}

	/// <summary>
	/// Allocates 0x120 (288) bytes for the implementation, constructs it through bkb with self, and
	/// stores the result in self's first word. That word is the one every forwarding method below
	/// dereferences. If allocation returns null, the stored pointer is null and later forwarding
	/// calls pass null to their helpers.
	/// </summary>
	unsafe internal static ResourceManagement.ResourceManager* CreateResourceManager(ResourceManagement.ResourceManager* self)
	{
		ResourceManagement.ResourceManagerImp* memory = (ResourceManagement.ResourceManagerImp*)@new(0x120U);
		bool constructed = false;
		ResourceManagement.ResourceManagerImp* implementation;
		try
		{
			if (memory != (ResourceManagement.ResourceManagerImp*)System.IntPtr.Zero)
			{
				implementation = bkb(memory, self);
			}
			else
			{
				implementation = null;
			}
			constructed = true;
		}
		finally
		{
			// Frees the raw block only when bkb threw before constructed was set.
			if (!constructed) delete(memory);
		}
		*(ResourceManagement.ResourceManagerImp**)self = implementation;

		return self;
	}

	/// <summary>
	/// Treats the gd value as a NativeValueBlock, as GetKeyString also does, and hands it to cve.
	/// </summary>
	unsafe internal static void DestroyKeyString(std.gd* self) => cve((std.NativeValueBlock*)self);

	/// <summary>
	/// Like the methods that follow, this reads the ResourceManagerImp pointer from offset 0 of
	/// self and forwards the call. The manager adds no checks of its own.
	/// </summary>
	unsafe internal static ResourceManagement.RMStatus EnumerateResources(ResourceManagement.ResourceManager* self, ResourceManagement.NativeEnumerator** ppEnumerator, std.NativeValueBlock* rstrUri) => bki(*(ResourceManagement.ResourceManagerImp**)self, ppEnumerator, rstrUri);

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool HasResources(ResourceManagement.ResourceManager* self) => IsManagerFlagSet(*(ResourceManagement.ResourceManagerImp**)self);

	unsafe internal static ResourceManagement.RMStatus EnumerateAllResources(ResourceManagement.ResourceManager* self, ResourceManagement.NativeEnumerator** ppEnum) => blb(*(ResourceManagement.ResourceManagerImp**)self, ppEnum);

	/// <summary>
	/// SaveResource, SaveResourceCollection and SaveResourceByUri all call blc. The overload is
	/// chosen by argument types: a single resource, a collection, or a URL alone.
	/// </summary>
	unsafe internal static ResourceManagement.RMStatus SaveResource(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResource* pResource, std.NativeValueBlock* rstrUrl, ResourceManagement.SaveOptions* options) => blc(*(ResourceManagement.ResourceManagerImp**)self, pResource, rstrUrl, options);

	unsafe internal static ResourceManagement.RMStatus SaveResourceCollection(ResourceManagement.ResourceManager* self, ResourceManagement.ResourceCollection2* colResources, std.NativeValueBlock* strUrl, ResourceManagement.SaveOptions* Options) => blc(*(ResourceManagement.ResourceManagerImp**)self, colResources, strUrl, Options);

	/// <summary>
	/// Returns self without copying anything from other.
	/// </summary>
	unsafe internal static ResourceManagement.ResourceHandle* AssignResourceHandle(ResourceManagement.ResourceHandle* self, ResourceManagement.ResourceHandle* other) => self;

	/// <summary>
	/// Assignment copies only the vector embedded at byte offset 4 of the collection, through
	/// AssignVector.
	/// </summary>
	unsafe internal static ResourceManagement.ResourceCollection2* AssignResourceCollection(ResourceManagement.ResourceCollection2* self, ResourceManagement.ResourceCollection2* other)
	{
		AssignVector((std.gi*)((byte*)self + 4), (std.gi*)((byte*)other + 4));
		return self;
	}

	/// <summary>
	/// Runs bcd on the collection, then frees its memory only when bit 0 of flags is set. The
	/// returned address is the same in both cases, so callers must not dereference it after passing
	/// flags with bit 0 set.
	/// </summary>
	unsafe internal static void* DestroyResourceCollection(ResourceManagement.ResourceCollection2* self, uint flags)
	{
		bcd(self);
		if ((flags & 1U) != 0U) delete(self);
		return self;
	}

	unsafe internal static ResourceManagement.RMStatus SaveResourceByUri(ResourceManagement.ResourceManager* self, std.NativeValueBlock* rstrUrl) => blc(*(ResourceManagement.ResourceManagerImp**)self, rstrUrl);

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool HasResourceUri(ResourceManagement.ResourceManager* self, std.NativeValueBlock* rstrUriRef) => bli(*(ResourceManagement.ResourceManagerImp**)self, rstrUriRef);

	unsafe internal static uint GetResourceCount(ResourceManagement.ResourceManager* self) => GetManagerCounter(*(ResourceManagement.ResourceManagerImp**)self);

	unsafe internal static ResourceManagement.RMStatus FlushResources(ResourceManagement.ResourceManager* self) => blk(*(ResourceManagement.ResourceManagerImp**)self);

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool ContainsResourceUri(ResourceManagement.ResourceManager* self, std.NativeValueBlock* strUri) => bll(*(ResourceManagement.ResourceManagerImp**)self, strUri);

	/// <summary>
	/// Forwards to bln with an extra trailing false that the caller cannot set.
	/// </summary>
	unsafe internal static ResourceManagement.RMStatus AddResource(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResource* pResource, ResourceManagement.ResourceSet* colMetaData, [MarshalAs(UnmanagedType.U1)] bool bAutoDetectDependencies, char* pszAutoDetectTag) => bln(*(ResourceManagement.ResourceManagerImp**)self, pResource, colMetaData, bAutoDetectDependencies, pszAutoDetectTag, false);

	/// <summary>
	/// Forwards to blv and likewise appends a fixed false after the two caller flags.
	/// </summary>
	unsafe internal static ResourceManagement.RMStatus RemoveResource(ResourceManagement.ResourceManager* self, std.NativeValueBlock* strUri, [MarshalAs(UnmanagedType.U1)] bool bForceRemoval, [MarshalAs(UnmanagedType.U1)] bool bRemoveChildren) => blv(*(ResourceManagement.ResourceManagerImp**)self, strUri, bForceRemoval, bRemoveChildren, false);

	unsafe internal static ResourceManagement.RMStatus ReplaceResource(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResource* pResource, ResourceManagement.ResourceSet* colMetaData, [MarshalAs(UnmanagedType.U1)] bool bAutoDetectDependencies, char* pszAutoDetectTag) => blw(*(ResourceManagement.ResourceManagerImp**)self, pResource, colMetaData, bAutoDetectDependencies, pszAutoDetectTag);

	unsafe internal static ResourceManagement.RMStatus RenameResource(ResourceManagement.ResourceManager* self, std.NativeValueBlock* rstrOldUri, std.NativeValueBlock* rstrNewUri) =>
		blx(*(ResourceManagement.ResourceManagerImp**)self, rstrOldUri, rstrNewUri);

	unsafe internal static ResourceManagement.RMStatus SetResourceData(ResourceManagement.ResourceManager* self, std.NativeValueBlock* strUri, std.NativeValueBlock* strDataName, std.NativeValueBlock* strDataType, byte* pData, int dataSize) => bnc(*(ResourceManagement.ResourceManagerImp**)self, strUri, strDataName, strDataType, pData, dataSize);

	unsafe internal static ResourceManagement.RMStatus GetResourceData(ResourceManagement.ResourceManager* self, byte** ppData, int* dataSize, std.NativeValueBlock* strDataType, std.NativeValueBlock* strUri, std.NativeValueBlock* strDataName) => bnd(*(ResourceManagement.ResourceManagerImp**)self, ppData, dataSize, strDataType, strUri, strDataName);

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool HasResourceData(ResourceManagement.ResourceManager* self, std.NativeValueBlock* strUri, std.NativeValueBlock* strDataName) => bnf(*(ResourceManagement.ResourceManagerImp**)self, strUri, strDataName);

	unsafe internal static ResourceManagement.RMStatus GetResourceDataNames(ResourceManagement.ResourceManager* self, std.NativeValueBlock* strUri, std.ho* resDataNames, std.ho* resDataTypes) => bne(*(ResourceManagement.ResourceManagerImp**)self, strUri, resDataNames, resDataTypes);

	unsafe internal static ResourceManagement.RMStatus GetResourceMetaData(ResourceManagement.ResourceManager* self, std.NativeValueBlock* rstrUriRef, ResourceManagement.ResourceSet* colMetaData) => blz(*(ResourceManagement.ResourceManagerImp**)self, rstrUriRef, colMetaData);

	unsafe internal static ResourceManagement.RMStatus SetResourceMetaData(ResourceManagement.ResourceManager* self, std.NativeValueBlock* rstrUriRef, ResourceManagement.ResourceSet* colMetaData) => bma(*(ResourceManagement.ResourceManagerImp**)self, rstrUriRef, colMetaData);

	unsafe internal static ResourceManagement.RMStatus GetResource(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResource** rpResource, std.NativeValueBlock* rstrUriRef) => bmb(*(ResourceManagement.ResourceManagerImp**)self, rpResource, rstrUriRef);

	/// <summary>
	/// Forwards to FindStatementsWithModel with null as its final argument.
	/// </summary>
	unsafe internal static ResourceManagement.RMStatus EnumerateResourceChildren(ResourceManagement.ResourceManager* self, ResourceManagement.NativeEnumerator** ppEnum, std.NativeValueBlock* rstrUriRef) => FindStatementsWithModel(*(ResourceManagement.ResourceManagerImp**)self, ppEnum, rstrUriRef, null);

	unsafe internal static ResourceManagement.RMStatus EnumerateResourceDependencies(ResourceManagement.ResourceManager* self, ResourceManagement.NativeEnumerator** ppEnum, std.NativeValueBlock* rstrUriRef) => FindStatementsByUri(*(ResourceManagement.ResourceManagerImp**)self, ppEnum, rstrUriRef);

	/// <summary>
	/// This is not recursion: the inner call takes a ResourceManagerImp* and resolves to a
	/// different overload of the same name. The same holds for UnregisterUriSchemeHandler.
	/// </summary>
	unsafe internal static ResourceManagement.RMStatus RegisterUriSchemeHandler(ResourceManagement.ResourceManager* self, ResourceManagement.IUriSchemeHandler* pHandler) => RegisterUriSchemeHandler(*(ResourceManagement.ResourceManagerImp**)self, pHandler);

	unsafe internal static ResourceManagement.RMStatus UnregisterUriSchemeHandler(ResourceManagement.ResourceManager* self, ResourceManagement.IUriSchemeHandler* pHandler) => UnregisterUriSchemeHandler(*(ResourceManagement.ResourceManagerImp**)self, pHandler);

	unsafe internal static ResourceManagement.RMStatus RegisterResourceService(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResourceService* pService) => bmg(*(ResourceManagement.ResourceManagerImp**)self, pService);

	unsafe internal static ResourceManagement.RMStatus UnregisterResourceService(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResourceService* pService) => bmj(*(ResourceManagement.ResourceManagerImp**)self, pService);

	unsafe internal static ResourceManagement.RMStatus GetResourceService(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResourceService** rpService, std.NativeValueBlock* resType) => bmk(*(ResourceManagement.ResourceManagerImp**)self, rpService, resType);

	/// <summary>
	/// The priority value is passed through to bml unchanged.
	/// </summary>
	unsafe internal static ResourceManagement.RMStatus AddEventListener(ResourceManagement.ResourceManager* self, ResourceManagement.IRMEventListener* pListener, int nPriorityDuringCallback) => bml(*(ResourceManagement.ResourceManagerImp**)self, pListener, nPriorityDuringCallback);

	unsafe internal static ResourceManagement.RMStatus RemoveEventListener(ResourceManagement.ResourceManager* self, ResourceManagement.IRMEventListener* pListener) => bmm(*(ResourceManagement.ResourceManagerImp**)self, pListener);

	unsafe internal static ResourceManagement.RMStatus RegisterClonedResource(ResourceManagement.ResourceManager* self, ResourceManagement.IMapResource* pClonedResource) => bmn(*(ResourceManagement.ResourceManagerImp**)self, pClonedResource);

	/// <summary>
	/// Forwards to bng with the stream pointer.
	/// </summary>
	unsafe internal static void WriteManagerState(ResourceManagement.ResourceManager* self, std.bd* stream) => bng(*(ResourceManagement.ResourceManagerImp**)self, stream);

	/// <summary>
	/// Builds an iterator whose position is the pointer stored at offset 24 of the map and whose
	/// owner word is copied from the map's first word. The position is written before the owner.
	/// </summary>
	unsafe internal static std.ga.iterator* BeginIterator(std.ga* self, std.ga.iterator* result)
	{
		*(int*)((byte*)result + 4) = *(int*)((byte*)self + 24);
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Reports an invalid parameter if self has no owner or the owners differ. Despite its name, it
	/// returns true when the two positions differ: nodes 0x100 and 0x200 give true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool CompareConstIteratorsEqual(std.ga.const_iterator* self, std.ga.const_iterator* _Right)
	{
		uint owner = (uint)(*(int*)self);
		int hasOwner;
		if (owner == 0U)
		{
			hasOwner = 0;
		}
		else
		{
			hasOwner = 1;
		}
		if (hasOwner == 0 || (int)owner != *(int*)_Right)
			_invalid_parameter_noinfo();
		return *(int*)((byte*)self + 4) != *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Assigning a vector to itself does nothing. Otherwise count is the number of elements in
	/// _Right, and one of four paths is taken: empty source, fits within current size, fits within
	/// capacity, or reallocate.
	/// </summary>
	unsafe internal static std.gi* AssignVector(std.gi* self, std.gi* _Right)
	{
		if (self != _Right)
		{
			ResourceManagement.IMapResource** first;
			int count;
			ResourceManagement.IMapResource** middle;
			ResourceManagement.IMapResource** sourceFirst;
			int capacity;
			int size;
			ResourceManagement.IMapResource** rightFirst;
			ResourceManagement.IMapResource** rightLast = *(ResourceManagement.IMapResource***)((byte*)_Right + 16);
			rightFirst = *(ResourceManagement.IMapResource***)((byte*)_Right + 12);
			count = (int)(rightLast - rightFirst);
			if (count == 0)
			{
				// An empty source goes to bdq, leaving self's storage to that helper.
				bdq(self);
			}
			else
			{
				first = *(ResourceManagement.IMapResource***)((byte*)self + 12);
				size = (int)(*(ResourceManagement.IMapResource***)((byte*)self + 16) - first);
				// When self already holds at least count elements, all source pointers are copied
				// over the front and last is set to first + count. For example, 5 held and 3
				// assigned leaves last at first + 3.
				if ((uint)count <= (uint)size)
				{
					CopyResourcePointers(rightFirst, rightLast, first);
					*(ResourceManagement.IMapResource***)((byte*)self + 16) = *(ResourceManagement.IMapResource***)((byte*)self + 12) + (*(ResourceManagement.IMapResource***)((byte*)_Right + 16) - *(ResourceManagement.IMapResource***)((byte*)_Right + 12));
				}
				else
				{
					// Capacity is 0 for unallocated storage, so a null first always falls through
					// to reallocation.
					if (first == null)
					{
						capacity = 0;
					}
					else
					{
						capacity = (int)(*(ResourceManagement.IMapResource***)((byte*)self + 20) - first);
					}
					// Between size and capacity: the first size elements overwrite existing slots,
					// and the rest from middle onward are appended at the current last. For
					// example, 2 held, capacity 4 and 3 assigned copies 2 and then appends 1, so
					// last becomes first + 3.
					if ((uint)count <= (uint)capacity)
					{
						sourceFirst = *(ResourceManagement.IMapResource***)((byte*)_Right + 12);
						middle = sourceFirst + size;
						CopyResourcePointers(sourceFirst, middle, first);
						*(ResourceManagement.IMapResource***)((byte*)self + 16) = CopyResourcePointersUnchecked(self, middle, *(ResourceManagement.IMapResource***)((byte*)_Right + 16), *(ResourceManagement.IMapResource***)((byte*)self + 16));
					}
					else
					{
						// When capacity is too small, the old block is freed before reserving.
						// ReserveVector then zeroes all three pointers, so a throw from its size
						// check leaves an empty vector rather than one pointing at freed storage.
						if (first != null)
						{
							delete(first);
						}
						uint newCount = (uint)(*(ResourceManagement.IMapResource***)((byte*)_Right + 16) - *(ResourceManagement.IMapResource***)((byte*)_Right + 12));
						// The copy into the new block happens only if ReserveVector allocated; it
						// returns false only for a zero count, which cannot reach here.
						if (ReserveVector(self, newCount))
						{
							*(ResourceManagement.IMapResource***)((byte*)self + 16) = CopyResourcePointersUnchecked(self, *(ResourceManagement.IMapResource***)((byte*)_Right + 12), *(ResourceManagement.IMapResource***)((byte*)_Right + 16), *(ResourceManagement.IMapResource***)((byte*)self + 12));
						}
					}
				}
			}
		}
		return self;
	}

	/// <summary>
	/// This and the other Deallocate holders free the block whose pointer sits at offset 0 of the
	/// holder.
	/// </summary>
	unsafe internal static void DeallocateGj(std.gj* self) => delete(*(void**)self);

	/// <summary>
	/// Copies only the int at offset 4 from other; the rest of the group is untouched.
	/// </summary>
	unsafe internal static ResourceManagement.ResourceGroup* AssignResourceSlot(ResourceManagement.ResourceGroup* self, ResourceManagement.ResourceGroup* other)
	{
		*(int*)((byte*)self + 4) = *(int*)((byte*)other + 4);
		return self;
	}

	unsafe internal static void DeallocateGn(std.gn* self) => delete(*(void**)self);

	unsafe internal static void DeallocateGo(std.go* self) => delete(*(void**)self);

	unsafe internal static void DeallocateGp(std.gp* self) => delete(*(void**)self);

	unsafe internal static void DeallocateGq(std.gq* self) => delete(*(void**)self);

	/// <summary>
	/// Node layout used by these accessors: links at offsets 0, 4 and 8, the value block at 12, a
	/// color byte at 44 and a nil byte at 45. DestroyTree stops at nodes whose nil byte is nonzero.
	/// </summary>
	unsafe internal static sbyte* GetNodeIsNilFlag(std.gp._Node* _Pnode) => (sbyte*)((byte*)_Pnode + 45);

	unsafe internal static std.NativeValueBlock* GetNodeValue2(std.gp._Node* _Pnode) => (std.NativeValueBlock*)((byte*)_Pnode + 12);

	unsafe internal static std.gp._Node** GetNodeLeftLink(std.gp._Node* _Pnode) => (std.gp._Node**)_Pnode;

	unsafe internal static std.gp._Node** GetNodeRightLink(std.gp._Node* _Pnode) => (std.gp._Node**)((byte*)_Pnode + 8);

	/// <summary>
	/// Finds the node through bem, then builds the iterator with a null owner and that node. The
	/// owner is copied from the map's first word last, after the map pointer is checked.
	/// </summary>
	unsafe internal static std.ga.iterator* FindIterator(std.ga* self, std.ga.iterator* result, std.NativeValueBlock* _Keyval)
	{
		std.gp._Node* node = bem(self, _Keyval);
		*(std.gp._Node**)result = null;
		*(std.gp._Node**)((byte*)result + 4) = node;
		if (self == null)
			_invalid_parameter_noinfo();
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Fills the caller-supplied range through bek and returns the same pointer.
	/// </summary>
	unsafe internal static std.gy* FindRange(std.ga* self, std.gy* result, std.NativeValueBlock* _Keyval)
	{
		bek(self, result, _Keyval);
		return result;
	}

	/// <summary>
	/// Reads the node pointer stored at offset 24 of the map and returns the address of that node's
	/// link at offset 4. GetRootLink and GetHeaderLink return the links at offsets 0 and 8 of the
	/// same node.
	/// </summary>
	unsafe internal static std.gp._Node** GetHeadLink(std.ga* self) => (std.gp._Node**)(*(byte**)((byte*)self + 24) + 4);

	/// <summary>
	/// Returns the key's address reinterpreted: the string block begins at offset 0 of gd.
	/// </summary>
	unsafe internal static std.NativeValueBlock* GetKeyString(std.gd* _Val) => (std.NativeValueBlock*)_Val;

	unsafe internal static void DeallocateGz(std.gz* self) => delete(*(void**)self);

	unsafe internal static std.NativeStreamBase* ReturnGr(std.NativeStreamBase* self) => self;

	/// <summary>
	/// Uses the same construction order as FindIterator: owner cleared, node stored, map pointer
	/// checked, then the owner copied from the map's first word.
	/// </summary>
	unsafe internal static std.ga.iterator* InitIterator(std.ga.iterator* self, std.gp._Node* _Pnode, std.ga* _Plist)
	{
		*(std.gp._Node**)self = null;
		*(std.gp._Node**)((byte*)self + 4) = _Pnode;
		if (_Plist == null)
			_invalid_parameter_noinfo();
		*(int*)self = *(int*)_Plist;
		return self;
	}

	/// <summary>
	/// Advances by calling the const iterator's bfr on the same storage.
	/// </summary>
	unsafe internal static std.ga.iterator* AdvanceIterator2(std.ga.iterator* self)
	{
		bfr((std.ga.const_iterator*)self);
		return self;
	}

	/// <summary>
	/// Uses the same owner check as CompareConstIteratorsEqual but returns true when the positions
	/// are equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool IsConstIteratorEqual2(std.ga.const_iterator* self, std.ga.const_iterator* _Right)
	{
		uint owner = (uint)(*(int*)self);
		int hasOwner;
		if (owner == 0U)
		{
			hasOwner = 0;
		}
		else
		{
			hasOwner = 1;
		}
		if (hasOwner == 0 || (int)owner != *(int*)_Right)
			_invalid_parameter_noinfo();
		return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);
	}

	unsafe internal static std.gp._Node* GetIteratorNode(std.ga.const_iterator* self) => *(std.gp._Node**)((byte*)self + 4);

	/// <summary>
	/// Counts 4-byte slots between first (offset 12) and the pointer at offset 20, returning 0 when
	/// first is null. C# subtraction binds tighter than &gt;&gt;, so with first 0x1000 and offset
	/// 20 holding 0x1010 the result is 16 &gt;&gt; 2 = 4.
	/// </summary>
	unsafe internal static uint GetVectorSize(std.gi* self)
	{
		uint first = (uint)(*(int*)((byte*)self + 12));
		int count;
		if (first == 0U)
		{
			count = 0;
		}
		else
		{
			count = *(int*)((byte*)self + 20) - (int)first >> 2;
		}
		return (uint)count;
	}

	/// <summary>
	/// Reports an invalid parameter if first is past last, then builds an iterator that takes its
	/// owner from the vector's first word and its position from first.
	/// </summary>
	unsafe internal static std.gb* GetBeginIterator(std.gi* self, std.gb* result)
	{
		ResourceManagement.IMapResource** first = *(ResourceManagement.IMapResource***)((byte*)self + 12);
		*(ResourceManagement.IMapResource***)result = null;
		if (!(first <= *(ResourceManagement.IMapResource***)((byte*)self + 16)))
			_invalid_parameter_noinfo();
		*(int*)result = *(int*)self;
		*(ResourceManagement.IMapResource***)((byte*)result + 4) = first;
		return result;
	}

	/// <summary>
	/// Mirrors GetBeginIterator, but the position is last (offset 16). The same ordering check
	/// applies.
	/// </summary>
	unsafe internal static std.gb* GetEndIterator(std.gi* self, std.gb* result)
	{
		ResourceManagement.IMapResource** last = *(ResourceManagement.IMapResource***)((byte*)self + 16);
		*(ResourceManagement.IMapResource***)result = null;
		if (!(*(ResourceManagement.IMapResource***)((byte*)self + 12) <= last))
			_invalid_parameter_noinfo();
		*(int*)result = *(int*)self;
		*(ResourceManagement.IMapResource***)((byte*)result + 4) = last;
		return result;
	}

	/// <summary>
	/// Computes (last − first) &gt;&gt; 2 without a null check; an unallocated vector has both
	/// pointers zero and gives 0.
	/// </summary>
	unsafe internal static uint GetVectorCapacity(std.gi* self) => (uint)(*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12) >> 2);

	/// <summary>
	/// Always resets all three pointers first, so a zero request leaves the vector empty and
	/// returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool ReserveVector(std.gi* self, uint _Capacity)
	{
		*(int*)((byte*)self + 12) = 0;
		*(int*)((byte*)self + 16) = 0;
		*(int*)((byte*)self + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 1073741823 is 0x3FFFFFFF, the largest count whose byte size (×4 = 0xFFFFFFFC) fits in 32
		// bits; larger requests go to bfa.
		if (1073741823U < _Capacity)
		{
			bfa();
		}
		// Allocates through the allocator object at offset 8. The new vector is empty (last equals
		// first) with end-of-storage at first + _Capacity.
		ResourceManagement.IMapResource** storage = bfc((std.NativeCatalogBase*)((byte*)self + 8), _Capacity);
		*(ResourceManagement.IMapResource***)((byte*)self + 12) = storage;
		*(ResourceManagement.IMapResource***)((byte*)self + 16) = storage;
		*(ResourceManagement.IMapResource***)((byte*)self + 20) = storage + _Capacity;
		return true;
	}

	/// <summary>
	/// Has an empty body, so the pointers in the range are left as they are.
	/// </summary>
	unsafe internal static void ReleaseVectorRange(std.gi* self, ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last)
	{
	}

	/// <summary>
	/// Frees the storage block if one exists and zeroes all three pointers, so the vector can be
	/// reserved again or destroyed again without touching freed memory.
	/// </summary>
	unsafe internal static void ClearVector(std.gi* self)
	{
		void* first = *(void**)((byte*)self + 12);
		if (first != null)
		{
			delete(first);
		}
		*(int*)((byte*)self + 12) = 0;
		*(int*)((byte*)self + 16) = 0;
		*(int*)((byte*)self + 20) = 0;
	}

	/// <summary>
	/// Applies the same proxy-block pattern as InitContainerFromParg to a gn holder.
	/// </summary>
	unsafe internal static std.gn* ConstructNodeHolder(std.gn* self, std.NativeCatalogBase* _Al)
	{
		void* memory = (void*)@new(4U);
		std._Aux_cont* container;
		std._Aux_cont* allocated = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != (void*)System.IntPtr.Zero)
			{
				*(std.gn**)memory = self;
				container = (std._Aux_cont*)memory;
			}
			else
			{
				container = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed) delete(allocated, memory);
		}
		*(std._Aux_cont**)(self + 0) = container;

		return self;
	}

	unsafe internal static void DeallocateHa(std.ha* self) => delete(*(void**)self);

	[SpecialName]
	unsafe internal static std.NativeCatalogBase* AssignAllocator(std.NativeCatalogBase* self, std.NativeCatalogBase* other) => self;

	/// <summary>
	/// Frees the array and ignores count.
	/// </summary>
	unsafe internal static void DeallocateResourceArray(std.NativeCatalogBase* self, ResourceManagement.IMapResource** _Ptr, uint count) => delete(_Ptr);

	/// <summary>
	/// Returns null once the end flag at offset 20 is set by MarkEnumeratorEnd2. Otherwise it
	/// dereferences the vector iterator stored at offset 12 through bfv.
	/// </summary>
	unsafe internal static ResourceManagement.IMapResource* GetCurrentResource(ResourceManagement.ResourceCollection2.ResourceEnumerator* self)
	{
		ResourceManagement.IMapResource* current = (ResourceManagement.IMapResource*)System.IntPtr.Zero;
		if (*(byte*)((byte*)self + 20) == 0)
		{
			current = *(ResourceManagement.IMapResource**)bfv((std.gb*)((byte*)self + 12));
		}
		return current;
	}

	/// <summary>
	/// Sets the byte that GetCurrentResource checks; after this the enumerator always yields null.
	/// </summary>
	unsafe internal static void MarkEnumeratorEnd2(ResourceManagement.ResourceCollection2.ResourceEnumerator* self)
	{
		*(bool*)((byte*)self + 20) = true;
	}

	unsafe internal static sbyte* GetNodeColorFlag(std.gp._Node* _Pnode) => (sbyte*)((byte*)_Pnode + 44);

	unsafe internal static std.gp._Node** GetNodePreviousLink(std.gp._Node* _Pnode) => (std.gp._Node**)((byte*)_Pnode + 4);

	unsafe internal static std.gd* GetNodeValueStorage(std.gp._Node* _Pnode) => (std.gd*)((byte*)_Pnode + 12);

	/// <summary>
	/// Returns a fixed limit of 0x7FFFFFF (134217727) regardless of the map.
	/// </summary>
	unsafe internal static uint GetMaxNodeCount(std.ga* self) => 0x7FFFFFF;

	unsafe internal static std.gp._Node** GetRootLink(std.ga* self) => *(std.gp._Node***)((byte*)self + 24);

	unsafe internal static std.gp._Node** GetHeaderLink(std.ga* self) => (std.gp._Node**)(*(byte**)((byte*)self + 24) + 8);

	[SpecialName]
	unsafe internal static std.NativeStreamBase* AssignNativeStream(std.NativeStreamBase* self, std.NativeStreamBase* other) => self;

	/// <summary>
	/// Frees the node and ignores count. It does not destroy the value; that is DestroyNodeValue's
	/// job.
	/// </summary>
	unsafe internal static void DeallocateNode(std.hc* self, std.gp._Node* _Ptr, uint count) => delete(_Ptr);

	unsafe internal static void ReleaseNodeLinkRef(std.hd* self, std.gp._Node** _Ptr)
	{
	}

	/// <summary>
	/// Follows the same order as InitIterator, for const iterators.
	/// </summary>
	unsafe internal static std.ga.const_iterator* InitConstIterator(std.ga.const_iterator* self, std.gp._Node* _Pnode, std.ga* _Plist)
	{
		*(std.gp._Node***)self = null;
		*(std.gp._Node**)((byte*)self + 4) = _Pnode;
		if (_Plist == null)
			_invalid_parameter_noinfo();
		*(int*)self = *(int*)_Plist;
		return self;
	}

	/// <summary>
	/// Advances in place through bfr.
	/// </summary>
	unsafe internal static std.ga.const_iterator* AdvanceConstIterator2(std.ga.const_iterator* self)
	{
		bfr(self);
		return self;
	}

	/// <summary>
	/// Identical to the gb overload, but fills an he iterator.
	/// </summary>
	unsafe internal static std.he* GetBeginIterator(std.gi* self, std.he* result)
	{
		ResourceManagement.IMapResource** first = *(ResourceManagement.IMapResource***)((byte*)self + 12);
		*(ResourceManagement.IMapResource***)result = null;
		if (!(first <= *(ResourceManagement.IMapResource***)((byte*)self + 16)))
			_invalid_parameter_noinfo();
		*(int*)result = *(int*)self;
		*(ResourceManagement.IMapResource***)((byte*)result + 4) = first;
		return result;
	}

	unsafe internal static std.he* GetEndIterator(std.gi* self, std.he* result)
	{
		ResourceManagement.IMapResource** last = *(ResourceManagement.IMapResource***)((byte*)self + 16);
		*(ResourceManagement.IMapResource***)result = null;
		if (!(*(ResourceManagement.IMapResource***)((byte*)self + 12) <= last))
			_invalid_parameter_noinfo();
		*(int*)result = *(int*)self;
		*(ResourceManagement.IMapResource***)((byte*)result + 4) = last;
		return result;
	}

	/// <summary>
	/// Returns the same bound that ReserveVector enforces before allocating.
	/// </summary>
	unsafe internal static uint GetMaxVectorSize(std.gi* self) => 0x3FFFFFFF;

	/// <summary>
	/// Applies the same proxy-block pattern as InitContainerFromParg to an ha holder.
	/// </summary>
	unsafe internal static std.ha* ConstructHa(std.ha* self, std.NativeCatalogBase* _Al)
	{
		void* memory = (void*)@new(4U);
		std._Aux_cont* container;
		std._Aux_cont* allocated = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != (void*)System.IntPtr.Zero)
			{
				*(std.ha**)memory = self;
				container = (std._Aux_cont*)memory;
			}
			else
			{
				container = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed) delete(allocated, memory);
		}
		*(std._Aux_cont**)(self + 0) = container;

		return self;
	}

	/// <summary>
	/// Clears both the owner and the position, giving an iterator bound to no vector.
	/// </summary>
	unsafe internal static std.he* InitRangeEmpty(std.he* self)
	{
		*(ResourceManagement.IMapResource***)self = null;
		*(ResourceManagement.IMapResource***)((byte*)self + 4) = null;
		return self;
	}

	/// <summary>
	/// Reports an invalid parameter if the vector is null or _Ptr lies outside [first, last]. last
	/// itself is accepted, so an end position is valid.
	/// </summary>
	unsafe internal static std.gb* InitIteratorFromPointer(std.gb* self, ResourceManagement.IMapResource** _Ptr, std._Container_base_aux* _Pvector)
	{
		*(ResourceManagement.IMapResource***)self = null;
		if (_Pvector == null || *(ResourceManagement.IMapResource***)((byte*)_Pvector + 12) > _Ptr || !(_Ptr <= *(ResourceManagement.IMapResource***)((byte*)_Pvector + 16)))
			_invalid_parameter_noinfo();
		*(int*)self = *(int*)_Pvector;
		*(ResourceManagement.IMapResource***)((byte*)self + 4) = _Ptr;
		return self;
	}

	/// <summary>
	/// Uses the same owner check as the other comparisons and returns true when the positions
	/// match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool IsIteratorEqualGb(std.gb* self, std.gb* _Right)
	{
		uint owner = (uint)(*(int*)self);
		int hasOwner;
		if (owner == 0U)
		{
			hasOwner = 0;
		}
		else
		{
			hasOwner = 1;
		}
		if (hasOwner == 0 || (int)owner != *(int*)_Right)
			_invalid_parameter_noinfo();
		return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Clears only the first word. This method and the next three do the same for their own types.
	/// </summary>
	unsafe internal static std.hf* ResetHf(std.hf* self)
	{
		*(ResourceManagement.IMapResource***)self = null;
		return self;
	}

	unsafe internal static std.hg* ResetHg(std.hg* self)
	{
		*(ResourceManagement.IMapResource***)self = null;
		return self;
	}

	unsafe internal static std.hh* ResetHh(std.hh* self)
	{
		*(ResourceManagement.IMapResource***)self = null;
		return self;
	}

	unsafe internal static std.hi* ResetHi(std.hi* self)
	{
		*(ResourceManagement.IMapResource***)self = null;
		return self;
	}

	/// <summary>
	/// Frees the subtree rooted at _Rootnode, stopping at nodes whose nil byte at offset 45 is set.
	/// It recurses only into right links (offset 8) and walks left links (offset 0) in the loop, so
	/// recursion depth grows only with right steps.
	/// </summary>
	unsafe internal static void DestroyTree(std.ga* self, std.gp._Node* _Rootnode)
	{
		std.gp._Node* node = _Rootnode;
		if (*(sbyte*)((byte*)_Rootnode + 45) == 0)
		{
			do
			{
				DestroyTree(self, *(std.gp._Node**)((byte*)node + 8));
				// The left link is read before the node is deleted because it cannot be read
				// afterwards.
				node = *(std.gp._Node**)node;
				std.gd* value = (std.gd*)((byte*)_Rootnode + 12);
				// Each node's value is released through cve before the node itself is freed.
				cve((std.NativeValueBlock*)value);
				delete(_Rootnode);
				_Rootnode = node;
			}
			while (*(sbyte*)((byte*)node + 45) == 0);
		}
	}

	/// <summary>
	/// Returns the same fixed limit as GetMaxNodeCount.
	/// </summary>
	unsafe internal static uint GetMaxNodeCountGr(std.NativeStreamBase* self) => 0x7FFFFFF;

	/// <summary>
	/// Destroys only the value stored at offset 12 and leaves the node's own memory allocated.
	/// </summary>
	unsafe internal static void DestroyNodeValue(std.hc* self, std.gp._Node* _Ptr)
	{
		std.gd* value = (std.gd*)((byte*)_Ptr + 12);
		cve((std.NativeValueBlock*)value);
	}

	/// <summary>
	/// Moves to the next node in place through bgc.
	/// </summary>
	unsafe internal static std.ga.const_iterator* NextConstIterator(std.ga.const_iterator* self)
	{
		bgc(self);
		return self;
	}

	/// <summary>
	/// Returns the same 0x3FFFFFFF bound used for the vector.
	/// </summary>
	unsafe internal static uint GetMaxAllocatorSize(std.NativeCatalogBase* self) => 0x3FFFFFFF;

	/// <summary>
	/// Performs the same range check and construction as InitIteratorFromPointer, for an he
	/// iterator.
	/// </summary>
	unsafe internal static std.he* InitRangeFromPointer(std.he* self, ResourceManagement.IMapResource** _Ptr, std._Container_base_aux* _Pvector)
	{
		*(ResourceManagement.IMapResource***)self = null;
		if (_Pvector == null || *(ResourceManagement.IMapResource***)((byte*)_Pvector + 12) > _Ptr || !(_Ptr <= *(ResourceManagement.IMapResource***)((byte*)_Pvector + 16)))
			_invalid_parameter_noinfo();
		*(int*)self = *(int*)_Pvector;
		*(ResourceManagement.IMapResource***)((byte*)self + 4) = _Ptr;
		return self;
	}

	/// <summary>
	/// Clears both words, so the iterator has no owner and a null position.
	/// </summary>
	unsafe internal static std.gb* InitIteratorEmpty(std.gb* self)
	{
		*(ResourceManagement.IMapResource***)self = null;
		*(ResourceManagement.IMapResource***)((byte*)self + 4) = null;
		return self;
	}

	/// <summary>
	/// Uses the same owner check as the other comparisons and returns true when the positions
	/// differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool IsIteratorNotEqual(std.gb* self, std.gb* _Right)
	{
		uint owner = (uint)(*(int*)self);
		int hasOwner;
		if (owner == 0U)
		{
			hasOwner = 0;
		}
		else
		{
			hasOwner = 1;
		}
		if (hasOwner == 0 || (int)owner != *(int*)_Right)
			_invalid_parameter_noinfo();
		return *(int*)((byte*)self + 4) != *(int*)((byte*)_Right + 4);
	}
}
