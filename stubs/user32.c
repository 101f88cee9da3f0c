/* Stand-in for Windows' user32.dll: FileBrowser asks GetActiveWindow for the dialog's owner. No window
   of this thread is active here, so it returns 0 (no owner), as Windows does in that case. */
void *GetActiveWindow(void)
{
    return 0;
}
