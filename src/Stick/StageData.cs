using System.Linq;
using UnityEngine;

namespace QuariRen.Stick
{
    /// <summary>
    /// A stage as the auto-run tool (TestAutoRun) reads it: its id, its clips by name in their order
    /// under the stage, and its audio sources (one entry holding them all, none when it has none).
    /// </summary>
    public class StageData
    {
        public int id;
        public ClipData[] Animations;
        public AudioData[] Audios;

        public StageData(StageController stage)
        {
            id = stage.id;
            Animations = stage.GetComponentsInChildren<ClipController>(true).Select(clip => new ClipData { name = clip.name }).ToArray();
            AudioSource[] sources = stage.GetComponentsInChildren<AudioSource>(true);
            Audios = sources.Length > 0 ? new[] { new AudioData { sources = sources } } : new AudioData[0];
        }
    }

    public class ClipData
    {
        public string name;
    }

    public class AudioData
    {
        public AudioSource[] sources;
    }
}
