// Stand-in for MSVC's 32-bit std::vector and std::list internals that the decompiled native half
// calls. A vector is three pointer words (begin, end, end of capacity) over a block from @new; a
// list node is next at byte 0, prev at byte 4 and the value at byte 8. The hash maps' bucket
// vectors hold 4-byte list iterators (node pointers) and their lists hold 16-byte nodes
// (an 8-byte pair of int key and record pointer).
using System;

internal unsafe partial class Module1
{
    // ---- vector<std::string> (std.ya, 24-byte elements) and vector<vector<std::string>> (std.zq)

    /// <summary>Makes room for _Count more strings, growing the capacity by half or to fit.</summary>
    internal static void Reserve(std.ya* a, uint _Count)
    {
        int* v = (int*)a;
        uint size = (uint)(v[1] - v[0]) / 24u;
        uint cap = (uint)(v[2] - v[0]) / 24u;
        if (cap - size >= _Count)
        {
            return;
        }
        if (178956970u - size < _Count)
        {
            throw new ArgumentException("vector<T> too long");
        }
        VecReallocate(v, GrowTo(cap, size + _Count, 178956970u), 24u);
    }

    /// <summary>Destroys the strings in [_First, _Last).</summary>
    internal static void Destroy(std.ya* a, std.@string* _First, std.@string* _Last)
    {
        for (byte* p = (byte*)_First; p != (byte*)_Last; p += 24)
        {
            Tidy((std.@string*)p, true, 0u);
        }
    }

    /// <summary>vector<vector<std::string>> destructor: each 12-byte element, then the block.</summary>
    internal static void Tidy(std.zq* a)
    {
        int* v = (int*)a;
        if (v[0] != 0)
        {
            for (byte* p = (byte*)v[0]; p != (byte*)v[1]; p += 12)
            {
                Destroy((std.ya*)p);
            }
        }
        VecFree(v);
    }

    // ---- vector<mysqlpp::String> (std.yf) and vector<mysqlpp::Field> (std.yi)

    /// <summary>Destroys the 8-byte mysqlpp::Strings in [_First, _Last).</summary>
    internal static void Destroy(std.yf* a, mysqlpp.String* _First, mysqlpp.String* _Last)
    {
        for (byte* p = (byte*)_First; p != (byte*)_Last; p += 8)
        {
            Destroy((mysqlpp.String*)p);
        }
    }

    /// <summary>Destroys the 88-byte mysqlpp::Fields in [_First, _Last).</summary>
    internal static void Destroy(std.yi* a, void* _First, void* _Last)
    {
        for (byte* p = (byte*)_First; p != (byte*)_Last; p += 88)
        {
            Destroy((mysqlpp.Field*)p);
        }
    }

    // ---- vectors of 4-byte trivially destroyed elements: destructors

    internal static void Destroy(std.ajn* a) => VecFree((int*)a);

    internal static void Tidy(std.afn* a) => VecFree((int*)a);

    internal static void Tidy(std.afr* a) => VecFree((int*)a);

    internal static void Tidy(std.afv* a) => VecFree((int*)a);

    internal static void Tidy(std.afz* a) => VecFree((int*)a);

    internal static void Tidy(std.agd* a) => VecFree((int*)a);

    internal static void Tidy(std.agh* a) => VecFree((int*)a);

    // ---- bucket vectors: insert(_Where, _Count, *_Val), the iterator to the first new element in result

    internal static void InsertN(std.afn* a, std.aws* result, std.rn _Where, uint _Count, std.sc* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.afr* a, std.awv* result, std.ro _Where, uint _Count, std.sd* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.afv* a, std.awy* result, std.rp _Where, uint _Count, std.se* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.afz* a, std.axb* result, std.rq _Where, uint _Count, std.sf* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.agd* a, std.axe* result, std.rr _Where, uint _Count, std.sg* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.agh* a, std.axh* result, std.rs _Where, uint _Count, std.sh* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.agl* a, std.axk* result, std.rt _Where, uint _Count, std.si* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.agp* a, std.axn* result, std.ru _Where, uint _Count, std.sj* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.agt* a, std.axq* result, std.rv _Where, uint _Count, std.sk* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.agx* a, std.axt* result, std.rw _Where, uint _Count, std.sl* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.ahb* a, std.axw* result, std.rx _Where, uint _Count, std.sm* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    internal static void InsertN(std.ahf* a, std.axz* result, std.ry _Where, uint _Count, std.sn* _Val) => VecInsertN((int*)a, (int*)result, *(int*)&_Where, _Count, *(int*)_Val);

    // ---- bucket vectors: uninitialized fill of _Count copies of *_Pval from _First

    internal static void UninitializedFillN(std.sc* _First, uint _Count, std.sc* _Pval, std.aqi* _Al, std.sc* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sd* _First, uint _Count, std.sd* _Pval, std.aqo* _Al, std.sd* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.se* _First, uint _Count, std.se* _Pval, std.aqu* _Al, std.se* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sf* _First, uint _Count, std.sf* _Pval, std.ara* _Al, std.sf* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sg* _First, uint _Count, std.sg* _Pval, std.arg* _Al, std.sg* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sh* _First, uint _Count, std.sh* _Pval, std.arm* _Al, std.sh* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.si* _First, uint _Count, std.si* _Pval, std.art* _Al, std.si* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sj* _First, uint _Count, std.sj* _Pval, std.arz* _Al, std.sj* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sk* _First, uint _Count, std.sk* _Pval, std.asf* _Al, std.sk* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sl* _First, uint _Count, std.sl* _Pval, std.asl* _Al, std.sl* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sm* _First, uint _Count, std.sm* _Pval, std.asr* _Al, std.sm* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sn* _First, uint _Count, std.sn* _Pval, std.asx* _Al, std.sn* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.so* _First, uint _Count, std.so* _Pval, std.atd* _Al, std.so* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sp* _First, uint _Count, std.sp* _Pval, std.atj* _Al, std.sp* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    internal static void UninitializedFillN(std.sq* _First, uint _Count, std.sq* _Pval, std.atp* _Al, std.sq* _Valty, std._Nonscalar_ptr_iterator_tag _Tag) => Fill((int*)_First, _Count, *(int*)_Pval);

    // ---- lists: buy a 16-byte node linked to _Next and _Prev (a null link points at the node itself)

    internal static std.alh* BuyNode(std.ali* a, std.alh* _Next, std.alh* _Prev) => (std.alh*)BuyNode(_Next, _Prev);

    internal static std.alo* BuyNode(std.alp* a, std.alo* _Next, std.alo* _Prev) => (std.alo*)BuyNode(_Next, _Prev);

    internal static std.alv* BuyNode(std.alw* a, std.alv* _Next, std.alv* _Prev) => (std.alv*)BuyNode(_Next, _Prev);

    internal static std.amc* BuyNode(std.amd* a, std.amc* _Next, std.amc* _Prev) => (std.amc*)BuyNode(_Next, _Prev);

    internal static std.amj* BuyNode(std.amk* a, std.amj* _Next, std.amj* _Prev) => (std.amj*)BuyNode(_Next, _Prev);

    internal static std.amq* BuyNode(std.amr* a, std.amq* _Next, std.amq* _Prev) => (std.amq*)BuyNode(_Next, _Prev);

    internal static std.amx* BuyNode(std.amy* a, std.amx* _Next, std.amx* _Prev) => (std.amx*)BuyNode(_Next, _Prev);

    internal static std.anf* BuyNode(std.ang* a, std.anf* _Next, std.anf* _Prev) => (std.anf*)BuyNode(_Next, _Prev);

    internal static std.anm* BuyNode(std.ann* a, std.anm* _Next, std.anm* _Prev) => (std.anm*)BuyNode(_Next, _Prev);

    internal static std.ant* BuyNode(std.anu* a, std.ant* _Next, std.ant* _Prev) => (std.ant*)BuyNode(_Next, _Prev);

    internal static std.aoa* BuyNode(std.aob* a, std.aoa* _Next, std.aoa* _Prev) => (std.aoa*)BuyNode(_Next, _Prev);

    internal static std.aoh* BuyNode(std.aoi* a, std.aoh* _Next, std.aoh* _Prev) => (std.aoh*)BuyNode(_Next, _Prev);

    internal static std.apc* BuyNode(std.apd* a, std.apc* _Next, std.apc* _Prev) => (std.apc*)BuyNode(_Next, _Prev);

    // ---- helpers

    private static void* BuyNode(void* next, void* prev)
    {
        int* node = (int*)@new(16u);
        node[0] = next != null ? (int)next : (int)node;
        node[1] = prev != null ? (int)prev : (int)node;
        return node;
    }

    /// <summary>Frees a vector's block and leaves it empty (the elements need no destruction).</summary>
    private static void VecFree(int* v)
    {
        if (v[0] != 0)
        {
            delete((void*)v[0]);
            v[0] = 0;
            v[1] = 0;
            v[2] = 0;
        }
    }

    /// <summary>The new capacity: half as much again as cap, or needed if that is more.</summary>
    private static uint GrowTo(uint cap, uint needed, uint max)
    {
        uint grown = max - cap / 2u < cap ? 0u : cap + cap / 2u;
        return grown < needed ? needed : grown;
    }

    /// <summary>
    /// Moves the elements into a new block of newcap elements and frees the old one. The elements
    /// are moved as bytes: neither strings nor iterators point into themselves.
    /// </summary>
    private static void VecReallocate(int* v, uint newcap, uint elemSize)
    {
        byte* block = (byte*)@new(newcap * elemSize);
        uint used = (uint)(v[1] - v[0]);
        MoveBytes(block, (byte*)v[0], used);
        if (v[0] != 0)
        {
            delete((void*)v[0]);
        }
        v[0] = (int)block;
        v[1] = (int)(block + used);
        v[2] = (int)(block + newcap * elemSize);
    }

    /// <summary>Inserts count copies of a 4-byte value before where; result gets the first one's address.</summary>
    private static void VecInsertN(int* v, int* result, int where, uint count, int value)
    {
        int offset = where - v[0];
        if (count != 0)
        {
            if ((uint)(v[2] - v[1]) / 4u < count)
            {
                uint size = (uint)(v[1] - v[0]) / 4u;
                if (0x3FFFFFFFu - size < count)
                {
                    throw new ArgumentException("vector<T> too long");
                }
                VecReallocate(v, GrowTo((uint)(v[2] - v[0]) / 4u, size + count, 0x3FFFFFFFu), 4u);
            }
            byte* at = (byte*)(v[0] + offset);
            MoveBytes(at + count * 4u, at, (uint)(v[1] - (int)at));
            Fill((int*)at, count, value);
            v[1] += (int)(count * 4u);
        }
        *result = v[0] + offset;
    }

    private static void Fill(int* first, uint count, int value)
    {
        for (uint i = 0; i < count; i++)
        {
            first[i] = value;
        }
    }
}
