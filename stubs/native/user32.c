/* Stand-in for user32.dll: the window calls of WindowHelper answer success, since Mono's own
   windowing (X11) places and raises the windows. */
int SetForegroundWindow(void *hWnd) { return 1; }

void SwitchToThisWindow(void *hWnd, int fAltTab) { }

int ShowWindow(void *hWnd, int nCmdShow) { return 1; }
