using System.Runtime.InteropServices;

// The game's native records, as the stores hold them (32-bit layouts; slot n is byte 4n, slot 0
// the vtable, slot 1 the ID but in CCharacterObj, strings are 24-byte std::string).
[StructLayout(LayoutKind.Sequential, Size = 92)] public struct CPlayer { }
[StructLayout(LayoutKind.Sequential, Size = 384)] public struct CCharacterObj { }
[StructLayout(LayoutKind.Sequential, Size = 312)] public struct CMobSpawnObj { }
[StructLayout(LayoutKind.Sequential, Size = 192)] public struct CMobTemplate { }
[StructLayout(LayoutKind.Sequential, Size = 44)] public struct CItem { }
[StructLayout(LayoutKind.Sequential, Size = 112)] public struct CItemTemplate { }
[StructLayout(LayoutKind.Sequential, Size = 112)] public struct CLootTable { }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct CPassiveTemplate { }
[StructLayout(LayoutKind.Sequential, Size = 136)] public struct CPassiveSpawnObj { }
[StructLayout(LayoutKind.Sequential, Size = 88)] public struct CSpell { }
[StructLayout(LayoutKind.Sequential, Size = 124)] public struct CQuest { }
[StructLayout(LayoutKind.Sequential, Size = 32)] public struct CGuild { }
[StructLayout(LayoutKind.Sequential, Size = 32)] public struct CAchievement { }
[StructLayout(LayoutKind.Sequential, Size = 44)] public struct CInventoryItem { }
[StructLayout(LayoutKind.Sequential, Size = 56)] public struct CMap { }
