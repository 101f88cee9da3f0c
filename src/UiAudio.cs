/*
 * Menu-creatable audio asset type that declares no fields or methods.
 */
using UnityEngine;
using Sonity;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/UiAudio")]
public class UiAudio : ScriptableObject
{
}
