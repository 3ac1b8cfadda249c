// Stand-in for the MySQL++ members that the decompiled native half calls: mysqlpp::String's copy
// constructor, destructor and swap, and mysqlpp::Field's destructor. A String is a reference-
// counted pointer: word 0 points at the shared buffer (whose word 0 is its data block), word 1 at
// the shared count; both words are zero for an empty String. A Field (88 bytes) begins with three
// std::strings (name, table, database) at bytes 0, 24 and 48; the rest needs no destruction.
internal unsafe partial class Module1
{
    /// <summary>Copy-constructs a String: shares the buffer and raises the count.</summary>
    internal static mysqlpp.String* CopyConstruct(mysqlpp.String* a, mysqlpp.String* other)
    {
        int buffer = *(int*)other;
        *(int*)a = buffer;
        uint* count = buffer != 0 ? *((uint**)other + 1) : null;
        *((uint**)a + 1) = count;
        if (count != null)
        {
            *count += 1;
        }
        return a;
    }

    /// <summary>Destroys a String: the last owner frees the buffer's data, the buffer and the count.</summary>
    internal static void Destroy(mysqlpp.String* a)
    {
        uint* count = *((uint**)a + 1);
        if (count != null && --*count == 0)
        {
            int* buffer = *(int**)a;
            if (buffer != null)
            {
                delete((void*)buffer[0]);
                delete(buffer);
            }
            delete(count);
        }
    }

    /// <summary>Swaps two Strings' buffer and count pointers.</summary>
    internal static void Swap(mysqlpp.String* a, mysqlpp.String* other)
    {
        int* l = (int*)a;
        int* r = (int*)other;
        int t = l[0];
        l[0] = r[0];
        r[0] = t;
        t = l[1];
        l[1] = r[1];
        r[1] = t;
    }

    /// <summary>Destroys a Field: its three strings.</summary>
    internal static void Destroy(mysqlpp.Field* a)
    {
        Tidy((std.@string*)a, true, 0u);
        Tidy((std.@string*)((byte*)a + 24), true, 0u);
        Tidy((std.@string*)((byte*)a + 48), true, 0u);
    }
}
