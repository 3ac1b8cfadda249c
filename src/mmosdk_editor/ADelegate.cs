namespace mmosdk_editor { public delegate void ADelegate(); }
