// Stands in for the Unity engine's Resources (UnityEngine): reads src/Resources, copied beside the build.
// A text file is a TextAsset, a sound file an AudioClip, each image a Sprite named by its file,
// a .prefab file an empty template GameObject outside the scene; a path with no file gives null.
using System;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            var folder = Path.Combine(root, Path.GetDirectoryName(path));
            var file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").OrderBy(x => x).FirstOrDefault()
                : null;
            return file == null ? null : Read(file);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(root, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).OrderBy(x => x).Select(Read).OfType<T>().ToArray();
        }

        private static Object Read(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt":
                    return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".wav":
                    return new AudioClip { name = name };
                case ".png":
                    // The width and height stand big-endian at bytes 16 and 20 of a PNG's header.
                    var header = File.ReadAllBytes(file);
                    return new Sprite(name,
                        header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19],
                        header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23]);
                case ".prefab":
                    var template = new GameObject(name);
                    SceneManager.objects.Remove(template);
                    return template;
                default:
                    return null;
            }
        }
    }
}
