/*
 * Keeps the editor's key bindings: a fixed table of hotkey names with default keys, and a parallel
 * array of current keys loaded at startup. Lookups go by name through HotkeyIndex, so the names
 * link the table, the saved file and callers. Every SetHotkey call rewrites hotkeys.cfg in full,
 * and LoadHotkeys applies the file's lines on top of the defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// The editor's hotkeys in the Hotkeys dialog's order, each with its default key.
    /// </summary>
    internal static readonly (string Name, Keys Key)[] HotkeyDefaults =
    {
        ("strafeleft", Keys.A), ("straferight", Keys.D), ("turnleft", Keys.Q), ("turnright", Keys.E),
        ("forward", Keys.W), ("backward", Keys.S), ("up", Keys.R), ("down", Keys.F),
        ("inceditmode", Keys.Oemplus), ("deceditmode", Keys.OemMinus), ("jumpToSpot", Keys.J),
        ("terrainTextures", Keys.Oemtilde), ("deselectEdit", Keys.X), ("deleteEdit", Keys.Delete),
        ("viewMode", Keys.V), ("objectMode", Keys.O), ("terrainMode", Keys.T), ("subMode1", Keys.D1),
        ("subMode2", Keys.D2), ("subMode3", Keys.D3), ("subMode4", Keys.D4), ("subMode5", Keys.D5),
        ("subMode6", Keys.D6), ("subMode7", Keys.D7), ("subMode8", Keys.D8),
        ("debugDrawToggle_BoundingSphere", Keys.F1), ("debugDrawToggle_PositionalData", Keys.F2),
        ("debugDrawToggle_Framerate", Keys.F3), ("debugDrawToggle_Names", Keys.F4),
        ("debugDrawToggle_UI", Keys.F5), ("debugDrawToggle_Skycone", Keys.F6),
        ("debugDrawToggle_Terrain", Keys.F7), ("debugDrawToggle_LargeTerrain", Keys.F8),
        ("debugDrawToggle_UnitObjects", Keys.F9), ("debugDrawToggle_Text", Keys.F10),
        ("debugDrawToggle_WorldObjects", Keys.F11), ("debugDrawToggle_SetToDefaults", Keys.F12),
        ("debugDrawToggle_Water", Keys.NumPad0), ("debugDrawToggle_ExtraModelObjects", Keys.NumPad1),
        ("debugDrawToggle_BoundingBox", Keys.NumPad2), ("debugDrawToggle_RenderTerrain", Keys.NumPad3),
        ("debugDrawToggle_Primitives", Keys.NumPad4), ("debugDrawToggle_CollisionOnly", Keys.NumPad5),
        ("debugDrawToggle_TerrainTextures", Keys.NumPad6), ("debugDrawToggle_BSPTree", Keys.NumPad7),
        ("debugDrawToggle_Portals", Keys.NumPad8), ("debugDrawToggle_RenderExtraModels", Keys.NumPad9),
        ("debugDrawToggle_UsePortals", Keys.U), ("debugDrawToggle_InstanceOpaques", Keys.I),
        ("debugDrawToggle_InstanceTransparents", Keys.K), ("debugDrawToggle_Vsync", Keys.Y),
        ("debugDrawToggle_BasicPixelShader", Keys.H), ("debugDrawToggle_UVAnimations", Keys.L),
        ("debugDrawToggle_Fog", Keys.G), ("debugDrawToggle_Normals", Keys.N),
        ("debugDrawToggle_Skybox", Keys.B), ("debugDrawToggle_Stars", Keys.M),
        ("debugDrawToggle_OpaquePass", Keys.C), ("debugDrawToggle_NonOpaquePass", Keys.P),
        ("toggleWireframe", Keys.Insert), ("toggleBasicVertexShader", Keys.Home),
        ("toggleBasicPixelShader", Keys.End),
    };

    /// <summary>
    /// The bound keys, index for index with HotkeyDefaults; hotkeys.cfg beside the program
    /// ("name=key" lines) holds the ones a user set.
    /// </summary>
    internal static Keys[] Hotkeys = LoadHotkeys();

    /// <summary>
    /// The file lives in the program's base directory, not the working directory.
    /// </summary>
    internal static string HotkeysFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hotkeys.cfg");

    /// <summary>
    /// Returns -1 for a name not in HotkeyDefaults, and indexing Hotkeys with -1 throws.
    /// </summary>
    internal static int HotkeyIndex(string name) => Array.FindIndex(HotkeyDefaults, h => h.Name == name);

    internal static Keys GetHotkey(string name) => Hotkeys[HotkeyIndex(name)];

    internal static void SetHotkey(string name, Keys key)
    {
        Hotkeys[HotkeyIndex(name)] = key;
        // Writes every binding, not only the changed one, as name=key lines using the Keys enum
        // name, such as "forward=W" or "subMode1=D1".
        File.WriteAllLines(HotkeysFile, HotkeyDefaults.Select((h, i) => h.Name + "=" + Hotkeys[i]));
    }

    /// <summary>
    /// Hotkeys is initialised from this method, so HotkeyDefaults must stay declared above it in
    /// this file, because static initialisers run in textual order.
    /// </summary>
    internal static Keys[] LoadHotkeys()
    {
        // Defaults are copied first, so any hotkey absent from the file keeps its default key.
        Keys[] keys = HotkeyDefaults.Select(h => h.Key).ToArray();
        if (File.Exists(HotkeysFile))
            foreach (string[] pair in File.ReadAllLines(HotkeysFile).Select(l => l.Split('=')))
                keys[HotkeyIndex(pair[0])] = (Keys)Enum.Parse(typeof(Keys), pair[1]);
        return keys;
    }
}
