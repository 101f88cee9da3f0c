/*
 * Shows one randomly chosen quote at Start; the integer Random.Range excludes quotes.Length.
 */
using UnityEngine;
using TMPro;

public class QuoteChanger : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private string[] quotes;

    private void Start()
    {
        text.text = quotes[Random.Range(0, quotes.Length)];
    }
}
