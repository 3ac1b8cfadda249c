namespace mmosdk_editor
{
    using System;
    using System.Configuration;
    using System.IO;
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
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["TexturesFolder"]) + Path.DirectorySeparatorChar;
            textureOpenFileDialog.InitialDirectory = folder;
            if (textureOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                box.Text = Uri.UnescapeDataString(new Uri(folder).MakeRelativeUri(new Uri(textureOpenFileDialog.FileName)).ToString());
            }
        }
    }
}
