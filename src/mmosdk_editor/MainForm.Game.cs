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
            unsafe { Module1.SetRenderWindow(Module1.GetGameWorld(), panelHandle); }
            InitWorldObjectNodes();
            // The engine's frame loop: a frame every 100 ms while bRunning.
            delegateInstance = new ADelegate(() => { unsafe { Module1.RenderFrame(Module1.GetGameWorld()); } });
            bRunning = true;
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
