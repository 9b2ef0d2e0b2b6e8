/* Stand-in for Windows' user32.dll, which is not rebuilt: only the two calls that
   Form1_MouseDown makes to drag the borderless window. There is no window manager under
   Xvfb to move a window, so they do nothing. Built into libuser32.dll.so beside Patcher.exe,
   where Mono looks for user32.dll. */

int ReleaseCapture(void)
{
    return 1;
}

long SendMessage(void *hWnd, unsigned int Msg, int wParam, int lParam)
{
    return 0;
}
