namespace mmosdk_editor
{
    using System;
    using System.Windows.Forms;

    public partial class TerrainTextureForm
    {
        public void showAtMouse() => throw new NotImplementedException("issue #7");

        void selectTexture(PictureBox box) => throw new NotImplementedException("issue #7");

        void textureBoxDoubleClick(object sender, EventArgs e) => throw new NotImplementedException("issue #7");
    }
}
