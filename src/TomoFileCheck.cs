/*
 * Hides this object at start if a saved current.tomo file exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class TomoFileCheck : MonoBehaviour
{
    private void Start()
    {
        if (System.IO.File.Exists(FileSerializer.GetPath + "/" + "current.tomo"))
        {
            gameObject.SetActive(false);
        }
    }
}
