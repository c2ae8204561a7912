/*
 * Tracks the current and previous UI game mode and announces every assignment through a static
 * delegate shared by all instances.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class GameUIController : MonoBehaviour
{

    public delegate void GameModeChanged( GameMode prev, GameMode mode );

    public enum GameMode
    {
        None,
        SceneLoaded,
        LevelLoad,
        LevelSave,
        Playing,
        Pause,
    }

    public GameMode prev_mode;
    public GameMode curr_mode;

    public static GameModeChanged ModeChanged;

    public GameMode Mode 
    {
        get
        {
            return curr_mode;
        }
        // Fires even when the value is unchanged, which overwrites prev_mode with the same mode.
        set
        {
            prev_mode = curr_mode;
            curr_mode = value;

            if (ModeChanged != null)
            {
                ModeChanged( prev_mode, curr_mode );
            }
        }
    }

    public virtual void ModeChangeEnded( GameMode mode )
    {
    }

    /// <summary>
    /// Listeners already attached to ModeChanged receive the serialized curr_mode, None by default,
    /// paired with SceneLoaded.
    /// </summary>
    void Awake()
    {
        Mode = GameMode.SceneLoaded;
    }

}
