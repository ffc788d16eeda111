/*
 * Loads one clip per SoundId and a looping background track from Resources, then plays them all
 * through the AudioSource on the owning MonoBehaviour's game object. The constructor fills the
 * clip table from SOUND_NAMES. PlayBGM puts the track on that source as its looping clip, while
 * PlayOneshot layers effects on the same source without replacing that clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Scenes.Main
{
    public class SoundController
    {
        public SoundController( MonoBehaviour parent )
        {
            // The AudioSource must already be attached to the parent's game object, because
            // GetComponent only finds a component and never adds one.
            _audioSource = parent.gameObject.GetComponent< AudioSource >();
            _sounds = new Dictionary< SoundId, AudioClip >();
            foreach( var id in SOUND_NAMES.Keys )
            {
                _sounds.Add( id, Resources.Load< AudioClip >( SOUND_NAMES[ id ] ) );
            }
            _bgm = Resources.Load< AudioClip >( "Musics/manin-on-re-i-densha" );
        }

        public void PlayBGM()
        {
            _audioSource.clip = _bgm;
            _audioSource.loop = true;
            _audioSource.Play();
        }

        public void StopBGM()
        {
            if( _audioSource.clip != null && _audioSource.isPlaying )
            {
                _audioSource.Stop();
            }
        }

        public void PlayOneshot( SoundId id )
        {
            // Ids that have no entry in SOUND_NAMES are ignored instead of throwing a
            // KeyNotFoundException.
            if( _sounds.ContainsKey( id ) )
            {
                _audioSource.PlayOneShot( _sounds[ id ] );
            }
        }

        /// <summary>
        /// Paths are relative to a Resources folder and have no extension, as Resources.Load
        /// expects. GAUGE_UP and SKILL_DEFENCE share one path.
        /// </summary>
        private static readonly Dictionary< SoundId, String > SOUND_NAMES = new Dictionary< SoundId, String >()
        {
            { SoundId.SHOT, "Sounds/gun00" },
            { SoundId.SHOT_PIERCE, "Sounds/bosu21" },
            { SoundId.ENEMY_DEFEAT, "Sounds/bosu13" },
            { SoundId.ENEMY_REACH_LINE, "Sounds/bom01" },
            { SoundId.DAMAGE_CANCEL, "Sounds/metal25_a" },
            { SoundId.LEVELUP, "Sounds/power37" },
            { SoundId.GAUGE_UP, "Sounds/power36" },
            { SoundId.PLAYER_DEFEAT, "Sounds/bom13" },
            { SoundId.SKILL_DEFENCE, "Sounds/power36"},
            { SoundId.SKILL_HEAL, "Sounds/power10"},
            { SoundId.SKILL_SLOW, "Sounds/byoro00"},
            { SoundId.SKILL_ELIMINATE, "Sounds/noise20"},
            { SoundId.SKILL_TOGGLE_BREAK, "Sounds/puu16"}
        };

        private AudioSource _audioSource = null;
        private Dictionary< SoundId, AudioClip > _sounds = null;
        private AudioClip _bgm = null;
    }
}
