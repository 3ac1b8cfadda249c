/*
 * Boots the native engine with the main form, opens the world window, hands the engine its
 * graphics panel handle and drives RenderFrame from a 100 ms WinForms timer; ManagedCleanup clears
 * bRunning before ShutdownGame so later ticks skip rendering.
 */
namespace mmosdk_editor
{
    using System;
    using System.Windows.Forms;

    public partial class MainForm
    {
        public MainForm(string[] args)
        {
            InitializeComponent();

            Module1.StartGame();
            InitDatabaseDataNodes();

            worldForm = new WorldForm();
            worldForm.Show();
            worldForm.toolbarForm.Show();
            panelHandle = worldForm.worldGfxPanel.Handle;
            Module1.SetRenderWindow(panelHandle);
            InitWorldObjectNodes();
            // The engine's frame loop: a frame every 100 ms while bRunning.
            delegateInstance = new ADelegate(Module1.RenderFrame);
            bRunning = true;
            // Passing components ties the timer's disposal to the form's, and its Tick handler
            // runs on the UI thread between window messages.
            Timer frameTimer = new Timer(components);
            frameTimer.Interval = 100;
            frameTimer.Tick += (sender, e) => { if (bRunning) delegateInstance(); };
            frameTimer.Start();
        }

        public void ManagedCleanup()
        {
            bRunning = false;
            Module1.ShutdownGame();
        }
    }
}
