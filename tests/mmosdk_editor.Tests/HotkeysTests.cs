/*
 * Exercises the hotkey dialog through its private handlers: clicking a binding's button arms it,
 * and the next key pressed becomes that binding. The first test reloads the bindings from the
 * hotkeys file to show they were written there. It always deletes that file afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using mmosdk_editor;
using Xunit;

public class HotkeysTests
{
    const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;

    static void Call(HotkeysForm form, string method, EventArgs e) =>
        typeof(HotkeysForm).GetMethod(method, Own).Invoke(form, new object[] { form, e });

    static string BoxText(HotkeysForm form, string name) =>
        ((TextBox)typeof(HotkeysForm).GetField(name + "Box", Own).GetValue(form)).Text;

    [Fact]
    public void ButtonThenKeyBindsSavesAndShowsAfterReload()
    {
        try
        {
            var form = new HotkeysForm();
            Call(form, "toggleWireframeButton_Click", EventArgs.Empty);
            Call(form, "handleKeyDown", new KeyEventArgs(Keys.F11));
            Assert.Equal("F11", BoxText(form, "toggleWireframe"));

            // Reloading from the file shows the binding was saved, not only held in memory.
            Module1.Hotkeys = Module1.LoadHotkeys();
            var reopened = new HotkeysForm();
            // OnShown fills each box from the current bindings.
            Call(reopened, "handleOnShown", EventArgs.Empty);
            Assert.Equal(Keys.F11, Module1.GetHotkey("toggleWireframe"));
            Assert.Equal("F11", BoxText(reopened, "toggleWireframe"));
            // A binding that was not touched keeps its default.
            Assert.Equal("Oemtilde", BoxText(reopened, "terrainTextures"));
        }
        finally
        {
            // Deleting the file and reloading restores the default bindings for other tests.
            File.Delete(Module1.HotkeysFile);
            Module1.Hotkeys = Module1.LoadHotkeys();
        }
    }

    [Fact]
    public void EscapeBindsNothingAndEndsTheDialog()
    {
        var form = new HotkeysForm();
        Call(form, "toggleBasicVertexShaderButton_Click", EventArgs.Empty);
        // Escape cancels: the armed binding keeps its default Home and the dialog closes with
        // Cancel.
        Call(form, "handleKeyDown", new KeyEventArgs(Keys.Escape));
        Assert.Equal(Keys.Home, Module1.GetHotkey("toggleBasicVertexShader"));
        Assert.Equal(DialogResult.Cancel, form.DialogResult);
    }
}
