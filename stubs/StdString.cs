// Stand-in for MSVC's 32-bit std::string and std::wstring internals that the decompiled native
// half calls (tidy, assign, compare, swap). Layout: a 16-byte buffer holding the characters
// while the capacity is below 16 bytes' worth (15 chars, or 7 wide chars), otherwise a pointer to
// a heap block from @new in its first word; the size in chars at byte 16, the capacity at byte 20.
// The characters are always followed by a zero char. std.@string is the narrow string, std.wstring the wide.
using System;

internal unsafe partial class Module1
{
    /// <summary>std::string::_Tidy(built, newsize): back to the inline buffer, keeping newsize chars.</summary>
    internal static void Tidy(std.@string* a, bool _Built, uint _Newsize) => StrTidy(a, 1u, _Built, _Newsize);

    /// <summary>std::string::assign(right).</summary>
    internal static std.@string* Assign(std.@string* a, std.@string* _Right) => (std.@string*)StrAssign(a, _Right, 0u, uint.MaxValue, 1u);

    /// <summary>std::string::assign(right, roff, count).</summary>
    internal static std.@string* Assign(std.@string* a, std.@string* _Right, uint _Roff, uint _Count) => (std.@string*)StrAssign(a, _Right, _Roff, _Count, 1u);

    /// <summary>
    /// std::string::compare(off, n0, ptr, count): the chars [off, off + n0) of a against count
    /// bytes at _Ptr, byte by byte as unsigned values, then by length. Returns -1, 0 or 1.
    /// </summary>
    internal static int Compare(std.@string* a, uint _Off, uint _N0, sbyte* _Ptr, uint _Count)
    {
        uint size = (uint)*((int*)a + 4);
        if (size < _Off)
        {
            throw new ArgumentOutOfRangeException(nameof(_Off), "invalid string position");
        }
        if (size - _Off < _N0)
        {
            _N0 = size - _Off;
        }
        byte* left = StrPtr(a, 1u) + _Off;
        byte* right = (byte*)_Ptr;
        uint n = _N0 < _Count ? _N0 : _Count;
        for (uint i = 0; i < n; i++)
        {
            if (left[i] != right[i])
            {
                return left[i] < right[i] ? -1 : 1;
            }
        }
        return _N0 < _Count ? -1 : _N0 == _Count ? 0 : 1;
    }

    /// <summary>std::wstring::_Tidy(built, newsize).</summary>
    internal static void Tidy(std.wstring* a, bool _Built, uint _Newsize) => StrTidy(a, 2u, _Built, _Newsize);

    /// <summary>std::wstring::assign(right, roff, count).</summary>
    internal static std.wstring* Assign(std.wstring* a, std.wstring* _Right, uint _Roff, uint _Count) => (std.wstring*)StrAssign(a, _Right, _Roff, _Count, 2u);

    /// <summary>Swaps the 16-byte buffer-or-pointer parts of two strings (SwapString swaps size and capacity).</summary>
    internal static void SwapBuffers(std.@string* _Left, std.@string* _Right)
    {
        int* l = (int*)_Left;
        int* r = (int*)_Right;
        for (int i = 0; i < 4; i++)
        {
            int t = l[i];
            l[i] = r[i];
            r[i] = t;
        }
    }

    /// <summary>Iterator bookkeeping on swap: a release build keeps no iterator lists.</summary>
    internal static void SwapAll(std._Container_base0* a, std._Container_base0* _Right)
    {
    }

    /// <summary>Orphaning all iterators: a release build keeps no iterator lists.</summary>
    internal static void OrphanAll(std._Container_base0* a)
    {
    }

    // The helpers below serve both string kinds; cs is the char size in bytes (1 or 2).

    private static byte* StrPtr(void* s, uint cs) => (uint)*((int*)s + 5) >= 16u / cs ? *(byte**)s : (byte*)s;

    /// <summary>Sets the size and writes the terminating zero char.</summary>
    private static void StrEos(void* s, uint cs, uint size)
    {
        *((int*)s + 4) = (int)size;
        byte* end = StrPtr(s, cs) + size * cs;
        for (uint i = 0; i < cs; i++)
        {
            end[i] = 0;
        }
    }

    private static void StrTidy(void* s, uint cs, bool built, uint newsize)
    {
        if (built && (uint)*((int*)s + 5) >= 16u / cs)
        {
            byte* heap = *(byte**)s;
            if (newsize != 0)
            {
                MoveBytes((byte*)s, heap, newsize * cs);
            }
            delete(heap);
        }
        *((int*)s + 5) = (int)(16u / cs - 1u);
        StrEos(s, cs, newsize);
    }

    /// <summary>
    /// Makes room for newsize chars, keeping the current text; an empty request just empties the
    /// string. Returns whether there are chars to copy.
    /// </summary>
    private static bool StrGrow(void* s, uint cs, uint newsize)
    {
        uint cap = (uint)*((int*)s + 5);
        if (cap < newsize)
        {
            // Round up to the allocation granularity, and grow by at least half.
            uint newcap = newsize | (16u / cs - 1u);
            if (newcap / 3u < cap / 2u)
            {
                newcap = cap + cap / 2u;
            }
            uint keep = (uint)*((int*)s + 4);
            byte* block = (byte*)@new((newcap + 1u) * cs);
            MoveBytes(block, StrPtr(s, cs), keep * cs);
            StrTidy(s, cs, true, 0u);
            *(byte**)s = block;
            *((int*)s + 5) = (int)newcap;
            StrEos(s, cs, keep);
        }
        else if (newsize == 0)
        {
            StrEos(s, cs, 0u);
        }
        return newsize != 0;
    }

    private static void* StrAssign(void* s, void* right, uint roff, uint count, uint cs)
    {
        uint rsize = (uint)*((int*)right + 4);
        if (rsize < roff)
        {
            throw new ArgumentOutOfRangeException(nameof(roff), "invalid string position");
        }
        uint num = rsize - roff;
        if (count < num)
        {
            num = count;
        }
        if (s == right)
        {
            // Keep [roff, roff + num) of itself.
            byte* p = StrPtr(s, cs);
            MoveBytes(p, p + roff * cs, num * cs);
            StrEos(s, cs, num);
        }
        else if (StrGrow(s, cs, num))
        {
            MoveBytes(StrPtr(s, cs), StrPtr(right, cs) + roff * cs, num * cs);
            StrEos(s, cs, num);
        }
        return s;
    }

    /// <summary>Copies n bytes; the ranges may overlap.</summary>
    private static void MoveBytes(byte* dest, byte* src, uint n)
    {
        if (dest < src)
        {
            for (uint i = 0; i < n; i++)
            {
                dest[i] = src[i];
            }
        }
        else
        {
            for (uint i = n; i-- > 0;)
            {
                dest[i] = src[i];
            }
        }
    }
}
