// Stand-in for the Sonity audio package, which no registry serves. No sound device is here: a sound
// event prints what it plays and stops.
using System;
using UnityEngine;

namespace Sonity
{
    public class SoundEvent : ScriptableObject
    {
        public void Play2D() => Console.WriteLine("play " + name);
        public void Play2D(SoundParameterIntensity intensity) => Console.WriteLine($"play {name} (intensity {intensity.Intensity:0.00})");
        public void Stop2D() => Console.WriteLine("stop " + name);
    }

    public class SoundParameterIntensity
    {
        public float Intensity { get; set; }

        public SoundParameterIntensity(float intensity) => Intensity = intensity;
    }
}
