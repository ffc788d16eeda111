using System;
using System.IO;
using UnityPlayer;
using Xunit;

// The engine stand-in keeps the scene, the input and the sounds in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A player stand-in on a fresh save folder, as the README starts it.</summary>
    public abstract class PlayerTest : IDisposable
    {
        protected readonly string SaveFolder = Directory.CreateTempSubdirectory("shooter").FullName;
        protected readonly Player Player;

        protected PlayerTest()
        {
            Player = new Player(SaveFolder);
        }

        protected string HighscoreFile => Path.Combine(SaveFolder, "highscore.txt");

        public void Dispose()
        {
            Directory.Delete(SaveFolder, true);
        }
    }
}
