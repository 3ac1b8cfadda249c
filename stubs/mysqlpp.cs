// Stand-in for the MySQL++ types that the decompiled native half names. MySQL++ itself is not
// used: the stores talk to MariaDB through MySqlConnector. Sizes are the 32-bit ones.
using System.Runtime.InteropServices;

namespace mysqlpp
{
    /// <summary>A reference-counted buffer: 4-byte data pointer, 4-byte count pointer.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct String { }
    [StructLayout(LayoutKind.Sequential, Size = 88)] internal struct Field { }
    internal struct mysql_type_info { }
    internal struct xx { }
    internal struct yh { }
    internal struct yj { }
    internal struct yl { }
}

namespace d
{
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct bfn { }
}
