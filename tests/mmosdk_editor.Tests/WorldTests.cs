/*
 * Checks map creation, saving and reloading, tile edits made from the world tree, the camera jump,
 * and number parsing in the New Map dialog. Maps are made through MainForm.CreateNewMap with a
 * NewMapForm whose text boxes hold the sizes as typed, so that parsing is exercised. Tiles are
 * read straight from the map's object list in the game world, indexed from 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using mmosdk_editor;
using Xunit;

public unsafe class WorldTests
{
    const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;

    static void* Maps => *(void**)((byte*)Module1.GetGame() + 176);

    /// <summary>
    /// Tile i of the map is the i-th object in the list under the map's root.
    /// </summary>
    static CWorldGfxObject* Tile(int mapId, uint i) => *Module1.GetAt(Module1.GetObjectList(Module1.GetMapRoot(Module1.GetGameWorld(), mapId)), i);

    // A New Map dialog for an unused map ID, with the given tiles width and depth.
    static NewMapForm NewMap(out int mapId, string width, string depth)
    {
        // One past the largest map ID, or 1 when there are no maps.
        mapId = 1 + Enumerable.Range(0, Module1.Store_GetSize(Maps)).Select(i => Module1.GetID((CMap*)Module1.Store_GetAt(Maps, i))).DefaultIfEmpty(0).Max();
        var dialog = new NewMapForm();
        dialog.setID(mapId);
        dialog.Controls["mapTilesWidthTextBox"].Text = width;
        dialog.Controls["mapTilesDepthTextBox"].Text = depth;
        return dialog;
    }

    [Fact]
    public void NewMapHasWidthTimesDepthUnsavedTilesUntilSavedAndReloads()
    {
        using (var form = new MainForm(new string[0]))
        {
            // 3 by 2 tiles gives 3 * 2 = 6 objects.
            form.CreateNewMap(NewMap(out int mapId, "3", "2"));
            CGameWorld* world = Module1.GetGameWorld();
            Assert.Equal(6u, Module1.GetSize(Module1.GetObjectList(Module1.GetMapRoot(world, mapId))));
            // A new map counts as unsaved until SaveCurrentWorldObjectsMap runs.
            Assert.True(Module1.IsCurrentMapDirty(world));
            Module1.SaveCurrentWorldObjectsMap(world);
            Assert.False(Module1.IsCurrentMapDirty(world));

            // Reloading must give the same six tiles, with Flag2 still set on the last one, index
            // 5.
            Module1.LoadWorldObjectsMap(mapId);
            Assert.Equal(6u, Module1.GetSize(Module1.GetObjectList(Module1.GetMapRoot(world, mapId))));
            Assert.True(Module1.GetFlag2(Tile(mapId, 5u)));
            // The base texture comes back in backslash form in slot 0.
            Assert.Equal(@"base\grass.txr", Module1.GetMapTextures(world)[0]);
        }
    }

    [Fact]
    public void TilePropSavedFromTheWorldTreeReachesTheTileAndMarksItUnsaved()
    {
        using (var form = new MainForm(new string[0]))
        {
            form.CreateNewMap(NewMap(out int mapId, "2", "1"));
            // Saved first, so the unsaved state asserted at the end comes from the prop save
            // alone.
            Module1.SaveCurrentWorldObjectsMap(Module1.GetGameWorld());
            var tree = (TreeView)typeof(MainForm).GetField("worldObjectsTreeView", Own).GetValue(form);
            // Top-level world nodes are tagged with their map ID.
            TreeNode mapNode = tree.Nodes.Cast<TreeNode>().Single(n => (int)n.Tag == mapId);
            // Children are filled in on demand: first the map node, then its first child, whose
            // second child holds tile 1's prop.
            form.InitWorldObjectNode(mapNode);
            form.InitWorldObjectNode(mapNode.Nodes[0]);
            var prop = (CWorldGfxObjectProp)mapNode.Nodes[0].Nodes[1].Tag;
            prop.Flag2 = false;
            prop.Field276 = 5;
            // Writes the prop back to tile 1 and marks the map unsaved.
            form.SaveCurrentWorldObjectsPropertyGridObject(prop);

            Assert.False(Module1.GetFlag2(Tile(mapId, 1u)));
            Assert.Equal(5, Module1.GetField276(Tile(mapId, 1u)));
            Assert.True(Module1.IsCurrentMapDirty(Module1.GetGameWorld()));
        }
    }

    [Fact]
    public void JumpToMovesTheCameraToTheSelectedSpawn()
    {
        using (var form = new MainForm(new string[0]))
        {
            var spawnNode = new TreeNode().Nodes.Add("spawn");
            // A spawn on map 7 at (1.5, 2, -3); the jump must move both the current map and the
            // camera there.
            spawnNode.Tag = new CMobSpawnProp { MapId = 7, X = 1.5f, Y = 2f, Z = -3f };
            form.EditDatabaseTreeNodeItem(spawnNode);
            typeof(MainForm).GetMethod("jumpToToolStripMenuItem_Click", Own).Invoke(form, new object[] { form, EventArgs.Empty });

            // The stand-in world: the current map's ID at byte 4, the camera X, Y, Z after it.
            int* world = (int*)Module1.GetGameWorld();
            Assert.Equal(7, world[1]);
            Assert.Equal(new[] { 1.5f, 2f, -3f }, new[] { ((float*)world)[2], ((float*)world)[3], ((float*)world)[4] });
        }
    }

    [Fact]
    public void BadNumberInNewMapThrowsWhatTheHandlerReportsAndMakesNoMap()
    {
        using (var form = new MainForm(new string[0]))
        {
            int maps = Module1.Store_GetSize(Maps);
            // A non-numeric depth gives FormatException, and a negative width gives
            // OverflowException.
            Assert.Throws<FormatException>(() => form.CreateNewMap(NewMap(out _, "2", "two")));
            Assert.Throws<OverflowException>(() => form.CreateNewMap(NewMap(out _, "-1", "2")));
            // Neither failed call added a map to the store.
            Assert.Equal(maps, Module1.Store_GetSize(Maps));
        }
    }

    [Fact]
    public void DottedHeightReadsAsTypedUnderACommaLocale()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes decimals with a comma, so a culture-bound parse would misread "1.5".
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var dialog = new NewMapForm();
            // An empty box reads as 0.
            Assert.Equal(0f, dialog.getDefaultHeight());
            dialog.Controls["mapDefaultHeightTextBox"].Text = "1.5";
            Assert.Equal(1.5f, dialog.getDefaultHeight());
        }
        finally
        {
            // Restores the thread culture so later tests parse as before.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
