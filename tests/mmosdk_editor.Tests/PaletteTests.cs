/*
 * Checks the terrain texture palette, which holding tilde over the world view shows. Its boxes
 * mirror the current map's texture slots in order, with textureBox1 as slot 0. Clicking a box sets
 * the paint texture and leaves only that box's panel white. A texture picked from a file is stored
 * in the map's list as a path relative to the textures folder, with forward slashes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using mmosdk_editor;
using Xunit;

public unsafe class PaletteTests
{
    const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;

    static void Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, Own).Invoke(target, args);

    /// <summary>
    /// The sixteen panels behind the texture boxes, one per slot, reached by reflection.
    /// </summary>
    static Panel[] Panels(TerrainTextureForm palette) =>
        (Panel[])typeof(TerrainTextureForm).GetField("texturePanels", Own).GetValue(palette);

    // Creates a 1 x 1 map (base texture base\grass.txr) under an unused ID; it becomes the current map.
    static void NewMap(MainForm form)
    {
        void* maps = *(void**)((byte*)Module1.GetGame() + 176);
        var dialog = new NewMapForm();
        // The new ID is one more than the largest map ID, or 1 when there are no maps; with IDs 3
        // and 7 it is 8.
        dialog.setID(1 + Enumerable.Range(0, Module1.Store_GetSize(maps)).Select(i => Module1.GetID((CMap*)Module1.Store_GetAt(maps, i))).DefaultIfEmpty(0).Max());
        form.CreateNewMap(dialog);
    }

    [Fact]
    public void TildeOverTheWorldShowsTheMapsTexturesAndAClickedOneIsPaintedWithItsPanelAloneWhite()
    {
        using (var form = new MainForm(new string[0]))
        {
            NewMap(form);
            // Slot 3 is filled directly, which leaves slots 1 and 2 empty while slot 0 holds the
            // new map's base texture.
            Module1.GetMapTextures(Module1.GetGameWorld())[3] = "base/grass.txr";
            Call(form.worldForm, "OnKeyDown", new KeyEventArgs(Keys.Oemtilde));
            TerrainTextureForm palette = form.worldForm.terrainTextureForm;
            Assert.True(palette.Visible);
            // The base texture keeps the backslash form it was created with.
            Assert.Equal(@"base\grass.txr", palette.textureBox1.Tag);
            // Empty slot 1 shows the plus sign, with its image loaded.
            Assert.Equal(palette.PlusSignTxr, palette.textureBox2.Tag);
            Assert.NotNull(palette.textureBox2.Image);

            // Box 4 is slot 3, so its texture becomes the paint texture.
            Call(palette, "textureBoxClick", palette.textureBox4, EventArgs.Empty);
            Assert.Equal("base/grass.txr", Module1.GetPaintTexture());
            Assert.Equal(Enumerable.Range(0, 16).Select(i => i == 3 ? Color.White : Color.Black), Panels(palette).Select(p => p.BackColor));

            // Releasing tilde hides the palette again.
            Call(form.worldForm, "OnKeyUp", new KeyEventArgs(Keys.Oemtilde));
            Assert.False(palette.Visible);
        }
    }

    [Fact]
    public void TexturePickedForAnEmptySlotJoinsTheMapsList()
    {
        using (var form = new MainForm(new string[0]))
        {
            NewMap(form);
            TerrainTextureForm palette = form.worldForm.terrainTextureForm;
            palette.showAtMouse();
            // An absolute path under the application's textures folder becomes the relative
            // base/grass.txr, stored both in slot 6 and in box 7's tag.
            Call(palette, "setTexture", palette.textureBox7, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "textures", "base", "grass.txr"));
            Assert.Equal("base/grass.txr", Module1.GetMapTextures(Module1.GetGameWorld())[6]);
            Assert.Equal("base/grass.txr", palette.textureBox7.Tag);
            Assert.NotNull(palette.textureBox7.Image);
        }
    }

    [Fact]
    public void PlusSignAndEmptyTagsSelectNothing()
    {
        // No map is created here; the palette is used on its own.
        var palette = new TerrainTextureForm();
        Module1.SetPaintTexture("base/grass.txr");
        palette.textureBox2.Tag = palette.PlusSignTxr;
        palette.textureBox3.Tag = "";
        Call(palette, "textureBoxClick", palette.textureBox2, EventArgs.Empty);
        Call(palette, "textureBoxClick", palette.textureBox3, EventArgs.Empty);
        // Neither click changes the paint texture set beforehand or moves the white panel off slot
        // 0.
        Assert.Equal("base/grass.txr", Module1.GetPaintTexture());
        Assert.Equal(Color.White, Panels(palette)[0].BackColor);
    }
}
