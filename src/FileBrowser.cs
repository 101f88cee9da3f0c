/*
 * Opens a Windows Forms file dialog for text files when the A key is pressed. A fresh dialog is
 * configured on each press and disposed after it closes. The active native window handle from
 * user32 is passed to ShowDialog as the dialog's owner.
 */
using UnityEngine;
using System.Windows.Forms;
using System.Diagnostics;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a raw window handle in the IWin32Window interface that ShowDialog accepts as an owner.
/// </summary>
public class WindowWrapper : IWin32Window
{
    private IntPtr _hwnd;

    public WindowWrapper(IntPtr handle)
    {
        _hwnd = handle;
    }

    public IntPtr Handle
    {
        get { return _hwnd; }
    }
}

public class FileBrowser : MonoBehaviour
{
    private OpenFileDialog _open;
    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    private void InitFileDialog()
    {
        _open = new OpenFileDialog();
        
        if (_open == null)
        {
           UnityEngine.Debug.Log("ddddddddd");
        }

        _open.InitialDirectory = @"C:\";
        // RestoreDirectory puts the process's current directory back after the dialog closes.
        _open.RestoreDirectory = true;
        _open.Title = "Select File";
        _open.DefaultExt = "txt";
        // The filter pairs a description with a pattern, separated by a bar.
        _open.Filter = "txt files (*.txt)|*.txt";
        _open.FilterIndex = 0;
    }

    void Update()
    {
        // Check if the key is pressed or not
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Starting the Open File Dialog
            InitFileDialog();
            DialogResult result = _open.ShowDialog(new WindowWrapper(GetActiveWindow()));

            if (result == DialogResult.OK)
            {
                string[] files = _open.FileNames;
            }
            else
            {
                string[] files = new string[0];
            }
            _open.Dispose();
        }
    }
}
