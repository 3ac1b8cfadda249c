namespace mmosdk_editor
{
    using System;
    using System.Windows.Forms;

    public partial class NewMapForm
    {
        public string getMapName()
        {
            return mapNameTextBox.Text;
        }

        public string getMapTextName()
        {
            return mapTextNameTextBox.Text;
        }

        public string getDefaultTexture()
        {
            return texture1TextBox.Text;
        }

        /// <summary>
        /// The box gets the picked file's path relative to the textures folder the settings name.
        /// </summary>
        void setDefaultTexture(TextBox box)
        {
            textureOpenFileDialog.InitialDirectory = Module1.TexturesFolder;
            if (textureOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                box.Text = Module1.TextureName(textureOpenFileDialog.FileName);
            }
        }
    }
}
