// Stand-in for FMOD for Unity: a one-shot prints its event path and position in place of the
// sound device.
using System;
using UnityEngine;

namespace FMODUnity
{
    public struct EventReference
    {
        public string Path;
    }

    public static class RuntimeManager
    {
        public static void PlayOneShot(EventReference eventReference, Vector3 position) =>
            Console.WriteLine($"sound {eventReference.Path} at {position}");
    }
}
