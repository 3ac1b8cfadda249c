// Stand-in for the game's 3D engine and renderer, which held the game world and drew it into the
// World window's panel. The world (CGameWorld: map manager at byte 0, current map's ID at 4,
// camera X, Y, Z at 8, 12, 16, the panel's handle at 20) has a map manager whose map list (byte
// 448) holds the Maps store's CMap records. Each map has a root world gfx object whose child list
// (byte 200) holds its width x depth terrain tiles (byte 248 set while a tile is unsaved, byte 249
// its visibility, the int at 276 its texture slot 0-15), a default height and 16 texture names
// (slot 0 the base texture, "" an empty slot). A map saves to <ID>.map in the folder the
// WorldFolder setting names. The Textures palette sets the terrain paint texture (a texture
// name). The renderer paints the panel with one line of text.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[StructLayout(LayoutKind.Sequential, Size = 460)] public struct CMapManager { }
[StructLayout(LayoutKind.Sequential, Size = 280)] public struct CWorldGfxObject { }
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct CGameWorld { }

internal unsafe partial class Module1
{
    sealed class Terrain
    {
        internal CWorldGfxObject* Root;
        internal uint Width, Depth;
        internal float Height;
        internal string[] Textures = Enumerable.Repeat("", 16).ToArray();
    }

    static CGameWorld* gameWorld;
    static readonly Dictionary<int, Terrain> terrains = new Dictionary<int, Terrain>();

    static byte* Alloc(uint size)
    {
        byte* p = (byte*)@new(size);
        for (uint i = 0; i < size; i++)
            p[i] = 0;
        return p;
    }

    static string WorldFile(int mapId) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["WorldFolder"], mapId + ".map");

    /// <summary>
    /// Made at the first call, with every saved map loaded and the first map current. The map
    /// list shares the Maps store's vector, taken again at each call.
    /// </summary>
    internal static CGameWorld* GetGameWorld()
    {
        bool first = gameWorld == null;
        if (first)
        {
            gameWorld = (CGameWorld*)Alloc(24);
            *(CMapManager**)gameWorld = (CMapManager*)Alloc(460);
        }
        std.wo* maps = GetMapList(GetMapManager(gameWorld));
        int* store = *(int**)((byte*)GetGame() + 176);
        for (int i = 0; i < 3; i++)
            ((int*)maps)[i] = store[i];
        if (first)
        {
            for (uint i = 0; i < GetSize(maps); i++)
                LoadWorldObjectsMap(GetID(*GetAt(maps, i)));
            SetCurrentMap(gameWorld, GetSize(maps) != 0 ? GetID(*GetAt(maps, 0u)) : 0);
        }
        return gameWorld;
    }

    internal static CMapManager* GetMapManager(CGameWorld* world) => *(CMapManager**)world;

    static Terrain CreateTerrain(int mapId, uint width, uint depth, float height)
    {
        var terrain = new Terrain { Root = (CWorldGfxObject*)Alloc(280), Width = width, Depth = depth, Height = height };
        int* tiles = (int*)GetObjectList(terrain.Root);
        tiles[0] = (int)Alloc(width * depth * 4);
        tiles[1] = tiles[2] = tiles[0] + (int)(width * depth * 4);
        for (uint i = 0; i < width * depth; i++)
        {
            byte* tile = Alloc(280);
            tile[248] = 1;
            tile[249] = 1;
            ((int*)tiles[0])[i] = (int)tile;
        }
        terrains[mapId] = terrain;
        return terrain;
    }

    static Terrain TerrainOf(int mapId) => terrains.TryGetValue(mapId, out Terrain terrain) ? terrain : CreateTerrain(mapId, 0, 0, 0f);

    /// <summary>
    /// Reads the map's saved file, when there is one: its tiles come back saved.
    /// </summary>
    internal static void LoadWorldObjectsMap(int mapId)
    {
        if (!File.Exists(WorldFile(mapId)))
            return;
        string[] lines = File.ReadAllLines(WorldFile(mapId));
        string[] size = lines[0].Split(' ');
        Terrain terrain = CreateTerrain(mapId, uint.Parse(size[0]), uint.Parse(size[1]), float.Parse(size[2], CultureInfo.InvariantCulture));
        Array.Copy(lines, 1, terrain.Textures, 0, 16);
        for (uint i = 0; i < terrain.Width * terrain.Depth; i++)
        {
            string[] tile = lines[17 + i].Split(' ');
            byte* o = (byte*)*GetAt(GetObjectList(terrain.Root), i);
            o[248] = 0;
            o[249] = byte.Parse(tile[0]);
            *(int*)(o + 276) = int.Parse(tile[1]);
        }
    }

    /// <summary>
    /// Gives the map width x depth unsaved tiles at the height, with the base texture in slot 0,
    /// and makes it the current map.
    /// </summary>
    internal static void CreateMap(CGameWorld* world, int mapId, uint width, uint depth, float height, string baseTexture)
    {
        CreateTerrain(mapId, width, depth, height).Textures[0] = baseTexture;
        SetCurrentMap(world, mapId);
    }

    internal static void SetCurrentMap(CGameWorld* world, int mapId) => ((int*)world)[1] = mapId;

    internal static CWorldGfxObject* GetMapRoot(CGameWorld* world, int mapId) => TerrainOf(mapId).Root;

    /// <summary>
    /// The current map's 16 texture names.
    /// </summary>
    internal static string[] GetMapTextures(CGameWorld* world) => TerrainOf(((int*)world)[1]).Textures;

    /// <summary>
    /// The folder the TexturesFolder setting names; a texture's name is its path relative to it.
    /// </summary>
    internal static string TexturesFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["TexturesFolder"]) + Path.DirectorySeparatorChar;

    internal static string TextureName(string file) => Uri.UnescapeDataString(new Uri(TexturesFolder).MakeRelativeUri(new Uri(file)).ToString());

    static string paintTexture;

    /// <summary>
    /// The texture terrain painting lays on tiles; the Textures palette sets it.
    /// </summary>
    internal static void SetPaintTexture(string texture) => paintTexture = texture;

    internal static string GetPaintTexture() => paintTexture;

    internal static bool IsCurrentMapDirty(CGameWorld* world)
    {
        std.xc* tiles = GetObjectList(GetMapRoot(world, ((int*)world)[1]));
        for (uint i = 0; i < GetSize(tiles); i++)
            if (GetFlag1(*GetAt(tiles, i)))
                return true;
        return false;
    }

    internal static void SaveCurrentWorldObjectsMap(CGameWorld* world)
    {
        int mapId = ((int*)world)[1];
        Terrain terrain = TerrainOf(mapId);
        std.xc* tiles = GetObjectList(terrain.Root);
        var lines = new List<string> { terrain.Width + " " + terrain.Depth + " " + terrain.Height.ToString("R", CultureInfo.InvariantCulture) };
        lines.AddRange(terrain.Textures);
        for (uint i = 0; i < GetSize(tiles); i++)
            lines.Add((GetFlag2(*GetAt(tiles, i)) ? "1 " : "0 ") + GetField276(*GetAt(tiles, i)));
        Directory.CreateDirectory(Path.GetDirectoryName(WorldFile(mapId)));
        File.WriteAllLines(WorldFile(mapId), lines);
        for (uint i = 0; i < GetSize(tiles); i++)
            *((byte*)*GetAt(tiles, i) + 248) = 0;
    }

    /// <summary>
    /// Makes the map current and puts the camera at X, Y, Z.
    /// </summary>
    internal static void MoveCamera(CGameWorld* world, int mapId, float x, float y, float z)
    {
        SetCurrentMap(world, mapId);
        ((float*)world)[2] = x;
        ((float*)world)[3] = y;
        ((float*)world)[4] = z;
    }

    internal static void SetRenderWindow(IntPtr window) => *(IntPtr*)((int*)GetGameWorld() + 5) = window;

    /// <summary>
    /// One frame: the current map's ID, name and tiles, and the camera position.
    /// </summary>
    internal static void RenderFrame()
    {
        CGameWorld* world = GetGameWorld();
        int mapId = ((int*)world)[1];
        string name = "";
        std.wo* maps = GetMapList(GetMapManager(world));
        for (uint i = 0; i < GetSize(maps); i++)
            if (GetID(*GetAt(maps, i)) == mapId)
                name = GetString((std.@string*)((byte*)*GetAt(maps, i) + 8));
        Terrain terrain = TerrainOf(mapId);
        using (Graphics g = Control.FromHandle(*(IntPtr*)((int*)world + 5)).CreateGraphics())
        {
            g.Clear(Color.DarkSlateGray);
            g.DrawString($"Map {mapId} {name}: {terrain.Width} x {terrain.Depth} tiles. Camera {((float*)world)[2]}, {((float*)world)[3]}, {((float*)world)[4]}",
                SystemFonts.DefaultFont, Brushes.White, 8f, 8f);
        }
    }
}
