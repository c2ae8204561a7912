/*
 * https://developer.apple.com/design/human-interface-guidelines/ios/user-interaction/haptics/
 * https://developer.android.com/reference/android/os/Vibrator
 */

using UnityEngine;
using System;
using System.Collections.Generic;

namespace CyveTix.Game.Utility {

    public class HapticFeedback {
        private static HapticFeedback instance = null;

        /// <summary>
        /// Created lazily on first access, so that access performs the Android Java lookups in the
        /// constructor.
        /// </summary>
        public static HapticFeedback Instance {
            get {
                if ( instance == null ) {
                    instance = new HapticFeedback();
                }
                return instance;
            }
        }

        public static bool UseHapticFeedback {
            get {
                // Defaults to enabled when no preference is stored, but reads false until the
                // constructor has found a vibrator, since isSupported starts false.
                return PlayerPrefs.GetInt( "haptic", 1 ) == 1 && isSupported;
            }
            set {
                PlayerPrefs.SetInt( "haptic", value ? 1 : 0 );
                // Updates the cached flag that every vibrate call checks; the stored preference
                // keeps the raw choice even on devices without a vibrator.
                FeedbackEnabled = value && isSupported;
            }
        }
        public static HapticFeedbackLevel HapticLevel {
            get {
                // Defaults to Heavy when unset; the setter also updates the cached hapticLevel
                // that the level-filtered vibrate overload tests.
                return (HapticFeedbackLevel)PlayerPrefs.GetInt( "hapticLevel", (int)HapticFeedbackLevel.Heavy );
            }
            set {
                PlayerPrefs.SetInt( "hapticLevel", (int)value );
                hapticLevel = value;
            }
        }

        /// <summary>
        /// The cached level starts at None and is replaced by the constructor, InitOptions,
        /// SetOption or a HapticLevel write.
        /// </summary>
        private static HapticFeedbackLevel hapticLevel = HapticFeedbackLevel.None;
        private static bool isSupported = false;
        public static bool FeedbackEnabled { get; private set; }
        public bool IsSupported { get => isSupported; private set => isSupported = value; }

        public AndroidJavaClass unityPlayer;
        public AndroidJavaObject currentActivity;
        public AndroidJavaObject vibrator;
        public AndroidJavaObject vibrationEffect;
        public AndroidJavaObject androidVersion;

        public int apiLevel;
        public int defaultAmplitude;

        private bool hasAmplitude;

        public const string OneShot = "createOneShot";
        public const string WaveForm = "createWaveform";

        private HapticFeedback() {
            // Each lookup sits in its own try, so a missing VibrationEffect class on older Android
            // still leaves the vibrator usable; failures are only logged and leave the fields at
            // their defaults.
            try {
                unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );

                androidVersion = new AndroidJavaClass( "android.os.Build$VERSION" );
                apiLevel = androidVersion.GetStatic<int>( "SDK_INT" );

                vibrator = currentActivity.Call<AndroidJavaObject>( "getSystemService", "vibrator" );
            } catch ( Exception e ) {
                Debug.Log( "HapticFeedback() - Vibrator failed for reason: " + e.Message );
            }

            try {
                vibrationEffect = new AndroidJavaClass( "android.os.VibrationEffect" );
                defaultAmplitude = vibrationEffect.GetStatic<int>( "DEFAULT_AMPLITUDE" );
            } catch ( Exception e ) {
                Debug.Log( "HapticFeedback() - VibrationEffect failed for reason: " + e.Message );
            }

            // Support hinges only on getSystemService returning an object; FeedbackEnabled is then
            // derived from the saved preference and this result.
            IsSupported = vibrator != null;
            FeedbackEnabled = UseHapticFeedback;
            hapticLevel = HapticLevel;

            // Read once here; CreateOneShot uses this cached value, while CreateVibrationEffect
            // queries the device again on each call.
            hasAmplitude = HasAmplitudeControl;
        }

        /// <summary>
        /// Index into hapticOptions; the default list holds a single OFF entry mapped to None.
        /// </summary>
        private static int hapticOption = 0;
        private static List<HapticOption> hapticOptions = new List<HapticOption>() {
            new HapticOption { name = "OFF", value = HapticFeedbackLevel.None }
        };

        public static void InitOptions( HapticOption[] options ) {
            hapticOptions = new List<HapticOption>( options );
            // The saved level is matched against the new list, an unmatched level falls back to
            // index 0, and the cached level comes from the chosen entry; options must hold at
            // least one entry or the index lookup throws.
            hapticOption = FindHapticOption( HapticLevel );
            hapticLevel = hapticOptions[hapticOption].value;
        }

        public static void SetOption( int index ) {
            // Out-of-range indexes are ignored; unlike NextOption and PrevOption this leaves the
            // saved preference unchanged.
            if ( index >= 0 && index < hapticOptions.Count ) {
                hapticOption = index;
                hapticLevel = hapticOptions[hapticOption].value;
            }
        }

        public static HapticOption CurrOption => hapticOptions[hapticOption];

        public static void NextOption() {
            // Wraps past the last entry to 0, and writing through HapticLevel both persists the
            // choice and updates the cached level.
            hapticOption = ( hapticOption + 1 ) % hapticOptions.Count;
            HapticLevel = hapticOptions[hapticOption].value;
        }

        public static void PrevOption() {
            --hapticOption;
            if ( hapticOption < 0 ) {
                // Stepping back from 0 wraps to the last entry.
                hapticOption = hapticOptions.Count - 1;
            }
            HapticLevel = hapticOptions[hapticOption].value;
        }

        private static int FindHapticOption( HapticFeedbackLevel level ) {
            for ( int i = 0, n = hapticOptions.Count; i < n; ++i ) {
                if ( level == hapticOptions[i].value ) {
                    return i;
                }
            }
            return 0;
        }

        public bool HasVibrator => vibrator != null && vibrator.Call<bool>( "hasVibrator" );
        /// <summary>
        /// Amplitude control needs API 26 or later, where VibrationEffect exists.
        /// </summary>
        public bool HasAmplitudeControl => apiLevel >= 26 && vibrator != null && vibrator.Call<bool>( "hasAmplitudeControl" );

        //The default vibration strength of the device
        public void vibrate() {
            if ( FeedbackEnabled ) {
                vibrator.Call( "vibrate" );
            }
        }

        private void CreateOneShot( long milliseconds ) {
            CreateOneShot( milliseconds, defaultAmplitude );
        }

        private void CreateOneShot( long milliseconds, int amplitude ) {
            if ( FeedbackEnabled ) {
                // Without amplitude support the amplitude is dropped and only the duration is
                // used.
                if ( apiLevel >= 26 && hasAmplitude ) {
                    CreateVibrationEffect( OneShot, milliseconds, amplitude );
                } else {
                    vibrate( milliseconds );
                }
            }
        }

        public void vibrate( HapticFeedbackType type ) {
            if ( FeedbackEnabled ) {
                switch ( type ) {
                    case HapticFeedbackType.LIGHT:
                        CreateOneShot( 50 );
                        break;
                    case HapticFeedbackType.MEDIUM:
                        // Durations are milliseconds and amplitudes are on Android's 1 to 255
                        // scale; LIGHT uses the device default amplitude.
                        CreateOneShot( 75, 100 );
                        break;
                    case HapticFeedbackType.HEAVY:
                        CreateOneShot( 100, 150 );
                        break;
                    default:
                        break;
                }
            }
        }

        public void vibrate( HapticFeedbackType type, HapticFeedbackLevel level ) {
            // hapticLevel and level are combined bitwise, so a call plays only when the two share
            // a set flag.
            if ( ((hapticLevel & level) != 0) && FeedbackEnabled ) {
                switch ( type ) {
                    case HapticFeedbackType.LIGHT:
                        CreateOneShot( 50 );
                        break;
                    case HapticFeedbackType.MEDIUM:
                        CreateOneShot( 75, 100 );
                        break;
                    case HapticFeedbackType.HEAVY:
                        CreateOneShot( 100, 150 );
                        break;
                    default:
                        break;
                }
            }
        }

        //Vibrator for a specified milliseconds.
        public void vibrate( long milliseconds ) {
            if ( FeedbackEnabled ) {
                // FeedbackEnabled can only be true when a vibrator was found, since both its
                // assignments require isSupported.
                vibrator.Call( "vibrate", milliseconds );
            }
        }

        //alternating vibrator and non-vibrator mode (non-zero values, only the first value (index zero) if it is zero, start in non-vibrator mode), and loop or not (-1, do not loop, 0 + circulate)
        public void vibrate( long[] pattern, int repeat ) {
            if ( FeedbackEnabled ) {
                vibrator.Call( "vibrate", pattern, repeat );
            }
        }

        public void CreateVibrationEffect( string function, params object[] args ) {
            if ( FeedbackEnabled && HasAmplitudeControl ) {
                // function names a static VibrationEffect factory such as OneShot or WaveForm, and
                // args become its Java parameters, here a long duration and an int amplitude for
                // createOneShot.
                AndroidJavaObject effect = vibrationEffect.CallStatic<AndroidJavaObject>( function, args );
                vibrator.Call( "vibrate", effect );
            }
        }

        /// <summary>
        /// Not gated by FeedbackEnabled, so it runs even when feedback is off; without a vibrator
        /// it does nothing.
        /// </summary>
        public void cancel() {
            if ( vibrator != null ) {
                vibrator.Call( "cancel" );
            }
        }
        
    }
}
