namespace mmosdk_editor
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public partial class TerrainTextureForm
    {
        /// <summary>
        /// Fills the slots with the current map's textures, empty ones with the plus sign, and
        /// shows the palette at the mouse pointer.
        /// </summary>
        public unsafe void showAtMouse()
        {
            string[] textures = Module1.GetMapTextures(Module1.GetGameWorld());
            for (int i = 0; i < 16; i++)
                setTextureBox(textureBoxes[i], textures[i] == "" ? PlusSignTxr : textures[i]);
            StartPosition = FormStartPosition.Manual;
            Location = Cursor.Position;
            Show();
        }

        void selectTexture(PictureBox box)
        {
            Module1.SetPaintTexture((string)box.Tag);
            for (int i = 0; i < 16; i++)
                texturePanels[i].BackColor = textureBoxes[i] == box ? Color.White : Color.Black;
        }

        void textureBoxDoubleClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Select texture...", InitialDirectory = Module1.TexturesFolder })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    setTexture((PictureBox)sender, dialog.FileName);
            }
        }

        /// <summary>
        /// The slot gets the texture file: its name relative to the textures folder goes into the
        /// current map's texture list and the box.
        /// </summary>
        unsafe void setTexture(PictureBox box, string file)
        {
            string name = Module1.TextureName(file);
            Module1.GetMapTextures(Module1.GetGameWorld())[Array.IndexOf(textureBoxes, box)] = name;
            setTextureBox(box, name);
        }

        /// <summary>
        /// The box's Tag is the texture's name and its Image the texture's image, read once into
        /// ImageCache (as a stream, so MONO_IOMAP takes backslashed names; the image keeps it).
        /// </summary>
        void setTextureBox(PictureBox box, string name)
        {
            if (!ImageCache.ContainsKey(name))
                ImageCache[name] = Image.FromStream(File.OpenRead(Module1.TexturesFolder + name));
            box.Tag = name;
            box.Image = (Image)ImageCache[name];
        }
    }
}
