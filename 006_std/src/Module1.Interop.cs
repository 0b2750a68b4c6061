/*
 * Low-level helpers that work on native memory through fixed byte offsets, with every pointer
 * handled as a 4-byte int. The first group allocates small linked blocks, copies pointer arrays
 * with memmove_s, and builds iterators and pairs word by word. A second group wraps ATL handles,
 * registry keys, BSTRs and VARIANTs, turning failures into HRESULT values passed to bhu. The
 * resource-manager routines read a Redland model from a GCHandle kept in the manager and rewrite
 * every statement found for an old URI so that it uses a new subject URI. The resolver-slot
 * helpers at the end own the resolver they hold and free it on replace or destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

internal unsafe partial class Module1
{
 /// <summary>
 /// Allocates a 4-byte block, writes the holder's address into it, then stores the block's address
 /// in the holder's first word, so the holder and block point at each other. If the allocation
 /// returns null, the holder's first word becomes null. The constructed flag is set on both
 /// branches, so the finally block deletes the memory only if the try body exits through an
 /// exception.
 /// </summary>
 internal static std.gp* AllocateNodeHolder(std.gp* holder, std.TreeComparerArg* _Parg, std.NativeStreamBase* _Al) {
  void* memory;
  std._Aux_cont* container;
  std._Aux_cont* allocated;
  std.TreeComparerArg comparer = *_Parg;
  memory = @new(4u);
  allocated = (std._Aux_cont*)memory;
  bool constructed = false;
  try
  {
   if (memory != null) {
    *(std.gp**)memory = holder;
    container = (std._Aux_cont*)memory;
    constructed = true;
   }
   else {
    container = null;
    constructed = true;
   }
  }
  finally
  {
   if (!constructed) {
    delete((void*)allocated, memory);
   }
  }
  *(std._Aux_cont**)holder = container;
  return holder;
 }
 /// <summary>
 /// Copies the 4-byte value at _Val into _Ptr only when _Ptr is non-null. _Val is read without a
 /// check and must be valid whenever _Ptr is set.
 /// </summary>
 internal static void AssignNodeIfNotNull(std.hd* owner, std.gp._Node** _Ptr, std.gp._Node** _Val) {
  if (_Ptr != null) {
   *(int*)_Ptr = *(int*)_Val;
  }
 }
 /// <summary>
 /// Follows the same allocate-and-link steps as AllocateNodeHolder, storing null in the holder when
 /// allocation fails.
 /// </summary>
 internal static std.gq* AllocateHolder(std.gq* holder, std.TreeComparerArg _Parg, std.NativeStreamBase* _Al) {
  void* memory = @new(4u);
  std._Aux_cont* container;
  std._Aux_cont* allocated = (std._Aux_cont*)memory;
  bool constructed = false;
  try
  {
   if (memory != null) {
    *(std.gq**)memory = holder;
    container = (std._Aux_cont*)memory;
    constructed = true;
   }
   else {
    container = null;
    constructed = true;
   }
  }
  finally
  {
   if (!constructed) {
    delete((void*)allocated, memory);
   }
  }
  *(std._Aux_cont**)holder = container;
  return holder;
 }
 /// <summary>
 /// Uses the same linking pattern again: the new block points back to the holder, and the holder's
 /// first word points to the block.
 /// </summary>
 internal static std.gz* AllocateContainer(std.gz* holder, std.NativeStreamBase* _Al) {
  void* memory = @new(4u);
  std._Aux_cont* container;
  std._Aux_cont* allocated = (std._Aux_cont*)memory;
  bool constructed = false;
  try
  {
   if (memory != null) {
    *(std.gz**)memory = holder;
    container = (std._Aux_cont*)memory;
    constructed = true;
   }
   else {
    container = null;
    constructed = true;
   }
  }
  finally
  {
   if (!constructed) {
    delete((void*)allocated, memory);
   }
  }
  *(std._Aux_cont**)holder = container;
  return holder;
 }
 /// <summary>
 /// Lays out the pair as two 4-byte slots, the character pointer at offset 0 and the factory
 /// pointer at offset 4.
 /// </summary>
 internal static std.hj* PairFactoryWithName(std.hj* pair, char* _Val1, ResourceManagement.IRMFactory* _Val2) {
  *(char**)pair = _Val1;
  *(ResourceManagement.IRMFactory**)((byte*)pair + 4) = _Val2;
  return pair;
 }
 internal static void MoveIteratorRange(std.ga.iterator _First, std.ga.iterator _Last, uint* _Off) {
  // A default bidirectional tag is built here so the call below can pass it along with the range
  // and offset.
  std.bidirectional_iterator_tag tag = default(std.bidirectional_iterator_tag);
  bgz(_First, _Last, _Off, tag);
 }
 /// <summary>
 /// Derives the element count from the byte distance between the pointers. For example, First at
 /// 1000 and Last at 1012 gives 12 &gt;&gt; 2 = 3 elements and 12 bytes, and the returned end is
 /// _Dest + 12. memmove_s handles overlapping ranges, and an empty range copies nothing and returns
 /// _Dest.
 /// </summary>
 internal static ResourceManagement.IMapResource** CopyResourcePointers(ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, ResourceManagement.IMapResource** _Dest) {
  int byteCount;
  int count;
  int end;
  count = (int)((int)_Last - (int)_First >> 2);
  byteCount = count * 4;
  end = (int)((int)_Dest + byteCount);
  if (count > 0) {
   memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
  }
  return (ResourceManagement.IMapResource**)end;
 }
 /// <summary>
 /// Uses the same count, byte size and end arithmetic as CopyResourcePointers, with the count held
 /// as unsigned before it is compared with zero.
 /// </summary>
 internal static ResourceManagement.IMapResource** CopyResourcePointersUnchecked(std.gi* helper, ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, ResourceManagement.IMapResource** _Ptr) {
  int byteCount;
  uint count;
  int end;
  count = (uint)(int)((int)_Last - (int)_First >> 2);
  byteCount = (int)count * 4;
  end = (int)((int)_Ptr + byteCount);
  if (count > 0) {
   memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
  }
  return (ResourceManagement.IMapResource**)end;
 }
 /// <summary>
 /// Leaves the range as it is, and the pointed-to resources are not released here.
 /// </summary>
 internal static void DestroyResourceRange(ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, std.NativeCatalogBase* _Al) {
 }
 internal static void ReleaseNodeSlot(std.gp._Node** _Ptr) {
 }
 internal static std.IteratorHolder* PassThroughCgAlloc(std.IteratorHolder* holder, std.NativeCatalogBase* allocator) {
  return holder;
 }
 internal static std.hd* PassThroughHd(std.hd* holder, std.NativeStreamBase* allocator) {
  return holder;
 }
 /// <summary>
 /// Passes the value block at byte offset 12 of the node to cve and leaves the node's memory in
 /// place.
 /// </summary>
 internal static void ClearNodeBase(std.gp._Node* _Ptr) {
  std.gd* value;
  value = (std.gd*)((byte*)_Ptr + 12);
  cve((std.NativeValueBlock*)value);
 }
 internal static std.hc* PassThroughHc(std.hc* holder, std.NativeStreamBase* allocator) {
  return holder;
 }
 /// <summary>
 /// Works like AssignNodeIfNotNull without the owner argument: nothing is written when _Ptr is
 /// null.
 /// </summary>
 internal static void AssignNodePointer(std.gp._Node** _Ptr, std.gp._Node** _Val) {
  if (_Ptr != null) {
   *(int*)_Ptr = *(int*)_Val;
  }
 }
 internal static std.IteratorHolder* PassThroughCgRes(std.IteratorHolder* holder, std.NativeStreamBase* allocator) {
  return holder;
 }
 /// <summary>
 /// First passes the value at offset 12 to cve, then deletes the node only when bit 0 of flags is
 /// set. With flags = 1 the node is freed, and with flags = 0 the caller keeps the memory. The
 /// address is returned either way, so after a freeing call it must not be dereferenced.
 /// </summary>
 internal static void* ReleaseNodeAndFree(std.gp._Node* node, uint flags) {
  std.gd* value;
  value = (std.gd*)((byte*)node + 12);
  cve((std.NativeValueBlock*)value);
  if ((flags & 1) != 0) {
   delete((void*)node);
  }
  return (void*)node;
 }
 /// <summary>
 /// Performs the same work as ClearNodeBase on the block at offset 12.
 /// </summary>
 internal static void ResetNodeHeader(std.gp._Node* node) {
  std.gd* value;
  value = (std.gd*)((byte*)node + 12);
  cve((std.NativeValueBlock*)value);
 }
 /// <summary>
 /// Fills the same two-slot layout as PairFactoryWithName, but reads each value through the given
 /// pointers.
 /// </summary>
 internal static std.hj* CopyPairFromPointers(std.hj* pair, char** _Val1, ResourceManagement.IRMFactory** _Val2) {
  *(int*)pair = *(int*)_Val1;
  *(int*)((byte*)pair + 4) = *(int*)_Val2;
  return pair;
 }
 internal static std.bidirectional_iterator_tag* PassThroughBidiTag(std.bidirectional_iterator_tag* tag, std.ga.iterator* iterator) {
  return tag;
 }
 /// <summary>
 /// Dereferences once to return the raw element pointer the iterator holds.
 /// </summary>
 internal static ResourceManagement.IMapResource** UncheckedIteratorBase(ResourceManagement.IMapResource*** _It) {
  return *_It;
 }
 internal static std.random_access_iterator_tag* PassThroughRandomAccessTag(std.random_access_iterator_tag* tag, ResourceManagement.IMapResource*** first, ResourceManagement.IMapResource*** last) {
  return tag;
 }
 /// <summary>
 /// The tag carries no data, and the range pointers are not read.
 /// </summary>
 internal static std._Scalar_ptr_iterator_tag CreateScalarPtrIteratorTag(ResourceManagement.IMapResource*** first, ResourceManagement.IMapResource*** last) {
  std._Scalar_ptr_iterator_tag tag = default(std._Scalar_ptr_iterator_tag);
  return tag;
 }
 /// <summary>
 /// Runs the same memmove-based copy as CopyResourcePointers. The three tag parameters only select
 /// this overload; none of them is read.
 /// </summary>
 internal static ResourceManagement.IMapResource** CopyResourcesRandomAccess(ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, ResourceManagement.IMapResource** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory) {
  int byteCount;
  int count;
  int end;
  count = (int)((int)_Last - (int)_First >> 2);
  byteCount = count * 4;
  end = (int)((int)_Dest + byteCount);
  if (count > 0) {
   memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
  }
  return (ResourceManagement.IMapResource**)end;
 }
 /// <summary>
 /// Uses the same copy arithmetic, and the allocator argument plays no part in it.
 /// </summary>
 internal static ResourceManagement.IMapResource** CopyResourcesWithAllocator(ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, ResourceManagement.IMapResource** _Dest, std.NativeCatalogBase* _Al) {
  int byteCount;
  uint count;
  int end;
  count = (uint)(int)((int)_Last - (int)_First >> 2);
  byteCount = (int)count * 4;
  end = (int)((int)_Dest + byteCount);
  if (count > 0) {
   memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
  }
  return (ResourceManagement.IMapResource**)end;
 }
 internal static void DestroyResourceRangeTagged(ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, std.NativeCatalogBase* _Al, std._Scalar_ptr_iterator_tag pointerCategory) {
 }
 /// <summary>
 /// Calls bgc on the iterator's memory treated as a const_iterator, then returns the original
 /// pointer without changing its type.
 /// </summary>
 internal static std.ga.iterator* ConvertToConstIterator(std.ga.iterator* iterator) {
  bgc((std.ga.const_iterator*)iterator);
  return iterator;
 }
 /// <summary>
 /// Skips the iterator's first 4-byte word and returns the element pointer stored at offset 4.
 /// </summary>
 internal static ResourceManagement.IMapResource** GetIteratorCurrent(std.gb* _It) {
  return *(ResourceManagement.IMapResource***)((byte*)_It + 4);
 }
 internal static std._Scalar_ptr_iterator_tag CreateScalarIteratorTagFromBase(std.gb* iterator, ResourceManagement.IMapResource*** pointer) {
  std._Scalar_ptr_iterator_tag tag = default(std._Scalar_ptr_iterator_tag);
  return tag;
 }
 /// <summary>
 /// Uses the same pointer-difference copy. For a one-element range the count is 1, 4 bytes are
 /// moved and _Dest + 4 is returned.
 /// </summary>
 internal static ResourceManagement.IMapResource** CopyResourcesScalarChecked(ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, ResourceManagement.IMapResource** _Dest, std.NativeCatalogBase* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory) {
  int byteCount;
  uint count;
  int end;
  count = (uint)(int)((int)_Last - (int)_First >> 2);
  byteCount = (int)count * 4;
  end = (int)((int)_Dest + byteCount);
  if (count > 0) {
   memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
  }
  return (ResourceManagement.IMapResource**)end;
 }
 /// <summary>
 /// The tag only selects this overload; the result is the pointer stored in *_It.
 /// </summary>
 internal static ResourceManagement.IMapResource** UncheckedIteratorBaseTagged(ResourceManagement.IMapResource*** _It, std._Unchanged_checked_iterator_base_type_tag baseCategory) {
  return *_It;
 }
 /// <summary>
 /// Is identical in effect to CopyResourcesScalarChecked.
 /// </summary>
 internal static ResourceManagement.IMapResource** CopyResourcesScalarRange(ResourceManagement.IMapResource** _First, ResourceManagement.IMapResource** _Last, ResourceManagement.IMapResource** _Dest, std.NativeCatalogBase* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory) {
  int byteCount;
  uint count;
  int end;
  count = (uint)(int)((int)_Last - (int)_First >> 2);
  byteCount = (int)count * 4;
  end = (int)((int)_Dest + byteCount);
  if (count > 0) {
   memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
  }
  return (ResourceManagement.IMapResource**)end;
 }
 /// <summary>
 /// Reads the same offset-4 word as GetIteratorCurrent.
 /// </summary>
 internal static ResourceManagement.IMapResource** GetDifferentCheckedBase(std.gb* _It, std._Different_checked_iterator_base_type_tag baseCategory) {
  return *(ResourceManagement.IMapResource***)((byte*)_It + 4);
 }
 internal static ResourceManagement.IMapResource** GetIteratorBase(std.gb* iterator) {
  return *(ResourceManagement.IMapResource***)((byte*)iterator + 4);
 }
 /// <summary>
 /// Upper-cases both characters before comparing. So 'a' against 'B' compares 'A' &lt; 'B' and is
 /// true, while 'a' against 'A' is false in both directions, which makes letters that differ only
 /// in case equivalent in an ordering.
 /// </summary>
 internal static bool IsCharLessIgnoreCase([MarshalAs(UnmanagedType.U2)] char c1, [MarshalAs(UnmanagedType.U2)] char c2) {
  return toupper(c1) < toupper(c2);
 }
 internal static void ClearSyncMarker(Inconsistent_definition_of_symbol__ATL_MIXED._Please_define_it_the_same_throughout_your_project* marker) {
 }
 /// <summary>
 /// Writes the HRESULT into the exception's first 4 bytes and returns the same pointer.
 /// </summary>
 internal static ATL.CAtlException* SetCAtlExceptionHResult(ATL.CAtlException* exception, int hr) {
  *(int*)exception = hr;
  return exception;
 }
 /// <summary>
 /// Values that are zero or negative as a signed int pass through unchanged. A positive error keeps
 /// its low 16 bits OR'ed with 2147942400u, so error 5 becomes 2147942405, which is negative once
 /// cast to int.
 /// </summary>
 internal static void ThrowLastError() {
  uint error;
  uint hresult;
  error = GetLastError();
  if ((int)error <= 0) {
   hresult = error;
  }
  else {
   hresult = error & 65535u | 2147942400u;
  }
  bhu((int)hresult);
 }
 /// <summary>
 /// Copies by byte length, so embedded nulls and odd byte counts survive. A null source gives a
 /// null target without error. The target is written before the check, so on allocation failure it
 /// holds null when bhu is called with the fixed failure code.
 /// </summary>
 internal static ATL.CComBSTR* CopyBstr(ATL.CComBSTR* target, ATL.CComBSTR* src) {
  char* copy;
  char* source;
  source = *(char**)src;
  if (source == null) {
   copy = null;
  }
  else {
   copy = SysAllocStringByteLen((sbyte*)source, SysStringByteLen(source));
  }
  *(char**)target = copy;
  if (source != null && copy == null) {
   bhu(-2147024882);
  }
  return target;
 }
 /// <summary>
 /// Returns a newly allocated copy that the caller must free, or null when the wrapper holds no
 /// string.
 /// </summary>
 internal static char* CopyBstrToChars(ATL.CComBSTR* bstr) {
  char* source;
  source = *(char**)bstr;
  if (source == null) {
   return null;
  }
  else {
   return SysAllocStringByteLen((sbyte*)source, SysStringByteLen(source));
  }
 }
 /// <summary>
 /// Tests only whether the stored pointer is null, so an allocated zero-length string counts as not
 /// empty.
 /// </summary>
 internal static bool IsBstrEmpty(ATL.CComBSTR* bstr) {
  return (*(int*)bstr == 0);
 }
 /// <summary>
 /// The type word is reset first so VariantCopy does not clear whatever the uninitialised target
 /// held.
 /// </summary>
 internal static ATL.CComVariant* CopyVariant(ATL.CComVariant* target, ATL.CComVariant* varSrc) {
  int result;
  *(short*)target = 0;
  result = VariantCopy((tagVARIANT*)target, (tagVARIANT*)varSrc);
  // On failure, the type word is set to 10 and the failing result is stored at offset 8 before bhu
  // is called with it.
  if (result < 0) {
   *(short*)target = 10;
   *(int*)((byte*)target + 8) = result;
   bhu(result);
  }
  return target;
 }
 /// <summary>
 /// Leaves the target unreset and returns VariantCopy's raw result, so the caller must check it.
 /// </summary>
 internal static int CopyVariantFromNative(ATL.CComVariant* target, tagVARIANT* pSrc) {
  return VariantCopy((tagVARIANT*)target, pSrc);
 }
 /// <summary>
 /// Records a failure the same way as CopyVariant, but does not reset the target before copying.
 /// </summary>
 internal static void CopyVariantFromNativeChecked(ATL.CComVariant* target, tagVARIANT* pSrc) {
  int result;
  result = VariantCopy((tagVARIANT*)target, pSrc);
  if (result < 0) {
   *(short*)target = 10;
   *(int*)((byte*)target + 8) = result;
   bhu(result);
  }
 }
 /// <summary>
 /// Zeroes the source's word so that only the target holds the handle afterwards.
 /// </summary>
 internal static ATL.CHandle* MoveHandle(ATL.CHandle* target, ATL.CHandle* source) {
  void* handle;
  handle = *(void**)source;
  *(int*)source = 0;
  *(void**)target = handle;
  return target;
 }
 /// <summary>
 /// Overwrites the stored handle without releasing any handle already there.
 /// </summary>
 internal static void AttachHandle(ATL.CHandle* target, void* handle) {
  *(void**)target = handle;
 }
 /// <summary>
 /// Hands ownership to the caller: the handle is returned and the wrapper is left holding zero.
 /// </summary>
 internal static void* DetachHandle(ATL.CHandle* source) {
  void* handle;
  handle = *(void**)source;
  *(int*)source = 0;
  return handle;
 }
 /// <summary>
 /// The key has two words. The handle at offset 0 moves to the target, both source words are
 /// zeroed, and the target's second word is set to zero.
 /// </summary>
 internal static ATL.CRegKey* MoveRegKey(ATL.CRegKey* target, ATL.CRegKey* key) {
  HKEY__* handle;
  handle = *(HKEY__**)key;
  *(int*)key = 0;
  *(int*)((byte*)key + 4) = 0;
  *(HKEY__**)target = handle;
  *(int*)((byte*)target + 4) = 0;
  return target;
 }
 /// <summary>
 /// Clears both words and returns the handle, so the caller becomes responsible for closing it.
 /// </summary>
 internal static HKEY__* DetachRegKey(ATL.CRegKey* key) {
  HKEY__* handle;
  handle = *(HKEY__**)key;
  *(int*)key = 0;
  *(int*)((byte*)key + 4) = 0;
  return handle;
 }
 /// <summary>
 /// Stores the new handle and zeroes the second word, without closing any key already held.
 /// </summary>
 internal static void AttachRegKey(ATL.CRegKey* key, HKEY__* hKey) {
  *(HKEY__**)key = hKey;
  *(int*)((byte*)key + 4) = 0;
 }
 /// <summary>
 /// The first word is zeroed first, so a null string leaves a null pointer. Otherwise the buffer
 /// comes from Marshal.StringToHGlobalUni and must be released with FreeUnicodeString.
 /// </summary>
 internal static StringToCIF* AllocateUnicodeString(StringToCIF* target, string str) {
  char* chars;
  *(int*)target = 0;
  if (null != str) {
   IntPtr buffer = Marshal.StringToHGlobalUni(str);
   chars = (char*)buffer.ToPointer();
   *(char**)target = chars;
  }
  return target;
 }
 /// <summary>
 /// Frees the buffer without resetting the stored pointer, so the slot must not be used or freed
 /// again afterwards.
 /// </summary>
 internal static void FreeUnicodeString(StringToCIF* target) {
  IntPtr buffer = new IntPtr(*(int*)target);
  Marshal.FreeHGlobal(buffer);
 }
 internal static char* GetUnicodeStringPointer(StringToCIF* target) {
  return *(char**)target;
 }
 /// <summary>
 /// Scans the characters returned by cvk up to the length from cvt and stops at the first code of
 /// 128 or more. "abc" gives true, a string containing 'é' (233) gives false, and an empty string
 /// gives true.
 /// </summary>
 internal static bool IsAsciiString(std.NativeValueBlock* strAppData) {
  uint index;
  uint length;
  char* chars;
  bool isAscii = true;
  chars = cvk(strAppData);
  length = cvt(strAppData);
  index = 0;
  if (0 < length) {
   do {
    if (chars[index] >= 128) {
     isAscii = false;
     break;
    }
    index++;
   } while (index < length);
  }
  return isAscii;
 }
 /// <summary>
 /// Joins a fixed base string, the stream name and the text of ahb into one string.
 /// </summary>
 internal static string BuildStreamUri(std.NativeValueBlock* strStreamName) {
  StringBuilder builder;
  builder = new StringBuilder();
  builder.Append("http://www.vendor.example/gis/resource/definitions/");
  builder.Append(new string(cvk(strStreamName)));
  builder.Append(new string(ahb));
  return builder.ToString();
 }
 /// <summary>
 /// Builds the same kind of string as BuildStreamUri, but with the text of aha as the suffix.
 /// </summary>
 internal static string BuildStringUri(std.NativeValueBlock* strStringName) {
  StringBuilder builder;
  builder = new StringBuilder();
  builder.Append("http://www.vendor.example/gis/resource/definitions/");
  builder.Append(new string(cvk(strStringName)));
  builder.Append(new string(aha));
  return builder.ToString();
 }
 /// <summary>
 /// Keeps the flag's address at offset 0 and the layer-file pointer at offset 4, and sets the flag
 /// to true immediately.
 /// </summary>
 internal static c.LoadingHelper* InitLoadingGuard(c.LoadingHelper* helper, bool* bLoading, std.NativeValueBlock* strLayerFile) {
  *(bool**)helper = bLoading;
  *(std.NativeValueBlock**)((byte*)helper + 4) = strLayerFile;
  *(sbyte*)bLoading = 1;
  return helper;
 }
 internal static ResourceManagement.jr* PassThroughJr(ResourceManagement.jr* target, ResourceManagement.jr* source) {
  return target;
 }
 /// <summary>
 /// Assigns only the vector at offset 4; the target's first 4 bytes are left unchanged.
 /// </summary>
 internal static ResourceManagement.ResourceList* CopyJs(ResourceManagement.ResourceList* target, ResourceManagement.ResourceList* source) {
  AssignResourceVector((std.lf*)((byte*)target + 4), (std.lf*)((byte*)source + 4));
  return target;
 }
 /// <summary>
 /// Calls bps on the list first, and deletes its memory only when bit 0 of flags is set.
 /// </summary>
 internal static void* DeleteJs(ResourceManagement.ResourceList* list, uint flags) {
  bps(list);
  if ((flags & 1) != 0) {
   delete((void*)list);
  }
  return (void*)list;
 }
 internal static void ClearStringJu(std.ju* value) {
  cve((std.NativeValueBlock*)value);
 }
 internal static void ClearStringJv(std.jv* value) {
  cve((std.NativeValueBlock*)value);
 }
 /// <summary>
 /// The byte at offset 216 is the same one that FindStatementsWithModel and FindStatementsByUri use
 /// to choose between the model handle slots.
 /// </summary>
 internal static bool IsManagerFlagSet(ResourceManagement.ResourceManagerImp* manager) {
  return *((byte*)manager + 216) != 0;
 }
 internal static ResourceManagement.RMStatus ReplaceStatementUri(ResourceManagement.ResourceManagerImp* manager, Redland.Model pModel, std.NativeValueBlock* strOldUri, std.NativeValueBlock* strNewUri) {
  // A null model returns before either step runs.
  if (null == pModel) {
   return ResourceManagement.RMStatus.InvalidArgument;
  }
  bky(manager, pModel, strOldUri, strNewUri);
  // The rewrite's own status is discarded, so any non-null model yields Success.
  RewriteStatementUris(manager, pModel, strOldUri, strNewUri);
  return ResourceManagement.RMStatus.Success;
 }
 internal static ResourceManagement.RMStatus RewriteStatementUris(ResourceManagement.ResourceManagerImp* manager, Redland.Model pModel, std.NativeValueBlock* strOldUri, std.NativeValueBlock* strNewUri) {
  int index;
  Redland.Node objectNode;
  List<Redland.Statement> replacements;
  IEnumerator statements;
  Redland.Node newObject;
  Redland.Statement statement;
  ResourceManagement.RMStatus status;
  Redland.Uri newObjectUri;
  Redland.Node newPredicate;
  Redland.Uri newPredicateUri;
  Redland.Node newSubject;
  Redland.Uri newSubjectUri;
  Redland.Uri objectUri;
  string objectText;
  Redland.Uri predicateUri;
  Redland.Node predicate;
  IDisposable added;
  IDisposable stream;
  bool isLiteral;
  string oldUri = new string(cvk(strOldUri));
  statements = null;
  // Searches with the old URI as the first term and null for the other two.
  status = FindStatements(ref statements, pModel, oldUri, null, null);
  if (ResourceManagement.RMStatus.Success == status && null != statements) {
   // Replacements are collected first and added only after the stream is disposed and the old
   // statements are removed, so the model is not changed during enumeration.
   replacements = new List<Redland.Statement>();
   if (statements.MoveNext()) {
    do {
     statement = (Redland.Statement)statements.Current;
     if (null != statement) {
      string newUri = new string(cvk(strNewUri));
      predicate = statement.Predicate;
      predicateUri = predicate.Uri;
      // The predicate is saved as text because its node and URI are disposed before the
      // replacement is built.
      string predicateText = predicateUri.ToString();
      objectNode = statement.Object;
      // The object kind is read before the nodes are disposed, because only the saved text and
      // this flag are used to rebuild the object afterwards; a blank object node is kept and reused.
      isLiteral = (objectNode.Type == Redland.NodeType.Literal);
      if (isLiteral) {
       objectText = objectNode.Literal;
      }
      else {
       objectUri = objectNode.Uri;
       objectText = (objectUri != null) ? objectUri.ToString() : null;
       if (objectUri != null) {
        ((IDisposable)objectUri).Dispose();
       }
      }
      if (predicate != null) {
       ((IDisposable)predicate).Dispose();
      }
      if (predicateUri != null) {
       ((IDisposable)predicateUri).Dispose();
      }
      if (objectNode != null && (isLiteral || objectText != null)) {
       ((IDisposable)objectNode).Dispose();
      }
      ((IDisposable)statement).Dispose();
      newSubjectUri = new Redland.Uri(newUri);
      newSubject = new Redland.Node(newSubjectUri);
      newPredicateUri = new Redland.Uri(predicateText);
      newPredicate = new Redland.Node(newPredicateUri);
      if (isLiteral) {
       // Every rewritten literal is created with "en" and true, and no language from the original
       // literal is read.
       newObject = new Redland.Node(objectText, "en", true);
      }
      else if (objectText == null) {
       newObject = objectNode;
      }
      else {
       newObjectUri = new Redland.Uri(objectText);
       newObject = new Redland.Node(newObjectUri);
       if (newObjectUri != null) {
        ((IDisposable)newObjectUri).Dispose();
       }
      }
      // The new statement is stored in the list, and the local URIs and nodes used to build it are
      // disposed right after.
      Redland.Statement replacement = new Redland.Statement(newSubject, newPredicate, newObject);
      replacements.Add(replacement);
      if (newSubjectUri != null) {
       ((IDisposable)newSubjectUri).Dispose();
      }
      if (newPredicateUri != null) {
       ((IDisposable)newPredicateUri).Dispose();
      }
      if (newSubject != null) {
       ((IDisposable)newSubject).Dispose();
      }
      if (newPredicate != null) {
       ((IDisposable)newPredicate).Dispose();
      }
      if (newObject != null) {
       ((IDisposable)newObject).Dispose();
      }
     }
    } while (statements.MoveNext());
   }
   // The enumeration stream is disposed before the model is modified.
   stream = (Redland.Stream)statements;
   if (stream != null) {
    stream.Dispose();
   }
   // The removal status becomes the return value, yet the replacements are added whether or not
   // the removal succeeded.
   status = RemoveStatements(pModel, new string(cvk(strOldUri)), null, null);
   index = 0;
   if (0 < replacements.Count) {
    // Each replacement is added and then disposed; an empty list skips the loop.
    do {
     pModel.AddStatement(replacements[index]);
     added = replacements[index];
     if (added != null) {
      added.Dispose();
     }
     index++;
    } while (index < replacements.Count);
   }
   return status;
  }
  // Reached when the search fails, which returns its status, or when it succeeds with a null
  // enumerator, which returns Success without changes.
  return status;
 }
 internal static std.NativeNodeBlock* CopyJt(std.NativeNodeBlock* target, std.NativeNodeBlock* source) {
  // Forwards both blocks to boh and returns the target pointer.
  boh((std.iy*)target, (std.iy*)source);
  return target;
 }
 internal static uint GetManagerCounter(ResourceManagement.ResourceManagerImp* manager) {
  // Reads the signed word at offset 44 and returns it reinterpreted as unsigned.
  return (uint)(*(int*)((byte*)manager + 44));
 }
 internal static ResourceManagement.jw* PassThroughJw(ResourceManagement.jw* target, ResourceManagement.jw* source) {
  return target;
 }
 internal static ResourceManagement.ResourceSet* CopyHn(ResourceManagement.ResourceSet* target, ResourceManagement.ResourceSet* source) {
  // Assigns only the vector at offset 4, like CopyJs.
  AssignLjVector((std.lj*)((byte*)target + 4), (std.lj*)((byte*)source + 4));
  return target;
 }
 internal static void* DeleteHn(ResourceManagement.ResourceSet* set, uint flags) {
  // Calls bqw on the set, then frees it only when bit 0 of flags is set.
  bqw(set);
  if ((flags & 1) != 0) {
   delete((void*)set);
  }
  return (void*)set;
 }
 internal static ResourceManagement.RMStatus FindStatementsWithModel(ResourceManagement.ResourceManagerImp* manager, ResourceManagement.NativeEnumerator** ppEnum, std.NativeValueBlock* strUri, Redland.Model pModel) {
  HandleSlot* slot;
  Redland.Model model = pModel;
  // The stored model is used only when none is passed in. The slot at offset 248 is used if byte
  // 216 is set, otherwise the one at offset 8. The slot's int is converted back to a GCHandle, and
  // its target is cast to Model.
  if (null == pModel) {
   if (*((byte*)manager + 216) != 0) {
    slot = (HandleSlot*)((byte*)manager + 248);
   }
   else {
    slot = (HandleSlot*)((byte*)manager + 8);
   }
   IntPtr handlePointer = new IntPtr(*(int*)slot);
   GCHandle handle = (GCHandle)handlePointer;
   model = (Redland.Model)(handle.Target);
  }
  // The final true argument is what distinguishes this path from FindStatementsByUri, which passes
  // false.
  return bmu(manager, ppEnum, strUri, model, true);
 }
 internal static ResourceManagement.RMStatus FindStatementsByUri(ResourceManagement.ResourceManagerImp* manager, ResourceManagement.NativeEnumerator** ppEnum, std.NativeValueBlock* strUri) {
  HandleSlot* slot;
  // Always picks the stored model, using the same flag byte and the same two slot offsets.
  if (*((byte*)manager + 216) != 0) {
   slot = (HandleSlot*)((byte*)manager + 248);
  }
  else {
   slot = (HandleSlot*)((byte*)manager + 8);
  }
  Redland.Model model;
  IntPtr handlePointer = new IntPtr(*(int*)slot);
  GCHandle handle = (GCHandle)handlePointer;
  model = (Redland.Model)(handle.Target);
  return bmu(manager, ppEnum, strUri, model, false);
 }
 /// <summary>
 /// A null handler is rejected. When the word at offset 4 is zero, the handler is not passed on,
 /// yet Success is still returned.
 /// </summary>
 internal static ResourceManagement.RMStatus RegisterUriSchemeHandler(ResourceManagement.ResourceManagerImp* manager, ResourceManagement.IUriSchemeHandler* pHandler) {
  if (pHandler == null) {
   return ResourceManagement.RMStatus.InvalidArgument;
  }
  int resolver = *(int*)((byte*)manager + 4);
  if (0 != resolver) {
   cnw(resolver, pHandler);
  }
  return ResourceManagement.RMStatus.Success;
 }
 /// <summary>
 /// Mirrors registration: cny is called only when the word at offset 4 is non-zero.
 /// </summary>
 internal static ResourceManagement.RMStatus UnregisterUriSchemeHandler(ResourceManagement.ResourceManagerImp* manager, ResourceManagement.IUriSchemeHandler* pHandler) {
  if (pHandler == null) {
   return ResourceManagement.RMStatus.InvalidArgument;
  }
  int resolver = *(int*)((byte*)manager + 4);
  if (0 != resolver) {
   cny(resolver, pHandler);
  }
  return ResourceManagement.RMStatus.Success;
 }
 internal static void ClearStringJx(std.jx* value) {
  cve((std.NativeValueBlock*)value);
 }
 internal static void ClearStringJy(std.jy* value) {
  cve((std.NativeValueBlock*)value);
 }
 /// <summary>
 /// Is true only when FindStatements succeeds, returns a non-null enumerator, and that enumerator
 /// yields at least one item. The stream is disposed in every case, and a null enumerator casts to
 /// null and is skipped.
 /// </summary>
 internal static bool HasStatementForUri(ResourceManagement.ResourceManagerImp* manager, Redland.Model pModel, std.NativeValueBlock* strUri) {
  char* uriChars;
  IEnumerator statements;
  IDisposable stream;
  int found;
  bool hasStatement;
  uriChars = cvk(strUri);
  string uri = new string(uriChars);
  statements = null;
  if (ResourceManagement.RMStatus.Success == FindStatements(ref statements, pModel, uri, null, null) && null != statements && statements.MoveNext()) {
   found = 1;
  }
  else {
   found = 0;
  }
  hasStatement = (found != 0);
  stream = (Redland.Stream)statements;
  if (stream != null) {
   stream.Dispose();
  }
  return hasStatement;
 }
 /// <summary>
 /// Is true only when cvu returns false for the string and cvx with agv returns non-zero.
 /// </summary>
 internal static bool IsResourceTypeSupported(ResourceManagement.ResourceManagerImp* manager, std.NativeValueBlock* strResType) {
  int supported;
  if ((cvu(strResType) == false) && 0 != cvx(strResType, agv)) {
   supported = 1;
  }
  else {
   supported = 0;
  }
  return (supported != 0);
 }
 internal static uint GetElementCount(ResourceManagement.ResourceCollection* collection) {
  // Takes the two words at offsets 16 and 12 of the sub-object at offset 4 and shifts their
  // difference right by 2. A 40-byte span gives 10 elements.
  return (uint)(*(int*)((byte*)collection + 4 + 16) - *(int*)((byte*)collection + 4 + 12) >> 2);
 }
 /// <summary>
 /// Each iterator built this way takes the container's word at offset 24 into its second slot and
 /// the container's first word into its first slot.
 /// </summary>
 internal static std.iq.iterator* CreateIterator(std.iq* container, std.iq.iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 internal static std.iq.const_iterator* CreateConstIterator(std.iq* container, std.iq.const_iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 internal static uint GetSizeField28(std.iq* container) {
  // Reads the container's word at offset 28 as an unsigned value.
  return (uint)(*(int*)((byte*)container + 28));
 }
 internal static std.ir.iterator* CreateIrIterator(std.ir* container, std.ir.iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 internal static std.ir.const_iterator* CreateIrConstIterator(std.ir* container, std.ir.const_iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 internal static std.it.iterator* CreateItIterator(std.it* container, std.it.iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 internal static std.iy.iterator* CreateIyIterator(std.iy* container, std.iy.iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 internal static std.io.iterator* CreateIoIterator(std.io* container, std.io.iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 internal static std.io.const_iterator* CreateIoConstIterator(std.io* container, std.io.const_iterator* iterator) {
  *(int*)((byte*)iterator + 4) = *(int*)((byte*)container + 24);
  *(int*)iterator = *(int*)container;
  return iterator;
 }
 /// <summary>
 /// Stores the pointer without freeing the previous one; ReplaceResolver is the variant that
 /// releases the old resolver.
 /// </summary>
 internal static std.kf* SetResolverPointer(std.kf* slot, ResourceManagement.ResourceResolver* _Ptr) {
  *(ResourceManagement.ResourceResolver**)slot = _Ptr;
  return slot;
 }
 /// <summary>
 /// Calls cnr and then deletes the resolver when the slot is non-null. The slot still holds the
 /// freed pointer afterwards.
 /// </summary>
 internal static void DestroyResolver(std.kf* slot) {
  ResourceManagement.ResourceResolver* resolver = *(ResourceManagement.ResourceResolver**)slot;
  if (resolver != null) {
   cnr(resolver);
   delete((void*)resolver);
  }
 }
 /// <summary>
 /// Neither this nor PeekResolverPointer gives up ownership; the slot still frees the resolver
 /// later.
 /// </summary>
 internal static ResourceManagement.ResourceResolver* GetResolverPointer(std.kf* slot) {
  return *(ResourceManagement.ResourceResolver**)slot;
 }
 internal static ResourceManagement.ResourceResolver* PeekResolverPointer(std.kf* slot) {
  return *(ResourceManagement.ResourceResolver**)slot;
 }
 /// <summary>
 /// Frees the current resolver only when it differs from _Ptr, so passing the same pointer keeps it
 /// alive, and passing null frees the current one and empties the slot.
 /// </summary>
 internal static void ReplaceResolver(std.kf* slot, ResourceManagement.ResourceResolver* _Ptr) {
  ResourceManagement.ResourceResolver* current = *(ResourceManagement.ResourceResolver**)slot;
  if (_Ptr != current) {
   if (current != null) {
    cnr(current);
    delete((void*)current);
   }
  }
  *(ResourceManagement.ResourceResolver**)slot = _Ptr;
 }
}
