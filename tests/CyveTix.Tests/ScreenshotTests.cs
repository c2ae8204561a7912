/*
 * Checks UISceneCamera screenshots taken on a key press and its aspect-ratio helpers; shots go to
 * a unique temporary folder that the test deletes.
 */
using System;
using System.IO;
using System.Linq;
using CyveTix.Game.UI;
using UnityEngine;
using Xunit;

namespace CyveTix.Tests
{
    public class ScreenshotTests : EngineTest
    {
        [Fact]
        public void KeyTakesShotsPerResolutionOfNearestRatio()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CyveTix-shots-" + Guid.NewGuid().ToString("N"));
            var camera = new GameObject("Camera", typeof(Camera), typeof(UISceneCamera)).GetComponent<UISceneCamera>();
            (camera.Folder, camera.ShotCount, camera.ShotDelay, camera.ShotRepeatTime, camera.SaveNameCounter) = (folder, 2, 1, 1, true);
            var wide = new UISceneCamera.AspectRatio { Aspect = "16:9" };
            wide.Resolutions.Add(new UISceneCamera.Resolution { Width = 1280, Height = 720 });
            wide.Resolutions.Add(new UISceneCamera.Resolution { Width = 640, Height = 360 });
            wide.Resolutions.Add(new UISceneCamera.Resolution { Width = 320, Height = 180, Enabled = false });
            var square = new UISceneCamera.AspectRatio { Aspect = "4:3" };
            square.Resolutions.Add(new UISceneCamera.Resolution());
            // The 4:3 list comes first, yet shots use the 16:9 list, nearest to the screen's
            // ratio, and its disabled 320 by 180 entry is skipped.
            camera.ResolutionList.AddRange(new[] { square, wide });

            Player.PressKey(KeyCode.S);
            Player.Run(0.9f, 0.1f);
            // Nothing is written, not even the folder, before the one-second ShotDelay has passed.
            Assert.False(Directory.Exists(folder));
            Player.Run(0.2f, 0.1f);
            Assert.Equal(new[] { "screenshot_1280x720_001.png", "screenshot_640x360_001.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            Player.Run(3, 0.1f);
            string[] files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            // ShotCount 2 with ShotRepeatTime 1 gives a second round, numbered by the name
            // counter.
            Assert.Equal(new[] { "screenshot_1280x720_001.png", "screenshot_1280x720_002.png", "screenshot_640x360_001.png", "screenshot_640x360_002.png" }, files);
            byte[] png = File.ReadAllBytes(Path.Combine(folder, files[2]));
            Assert.Equal(new byte[] { 0, 0, 2, 128, 0, 0, 1, 104 }, png.Skip(16).Take(8));

            Player.PressKey(KeyCode.S);
            Player.Run(1.5f, 0.1f);
            // After 1.5 s only the first round of the new press has run: two more files, six in
            // all, so the numbers continue and nothing is overwritten.
            Assert.Equal(6, Directory.GetFiles(folder).Length);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AspectRatioHelpers()
        {
            Assert.True(UISceneCamera.IsValidAspectRatio("16:9", 1920, 1080));
            // A valid ratio needs the colon form and matching sides; 1280 by 1024 is not 16:9.
            Assert.False(UISceneCamera.IsValidAspectRatio("16:9", 1280, 1024));
            Assert.False(UISceneCamera.IsValidAspectRatio("16-9", 1920, 1080));
            // Height is the width scaled by the ratio, 1280 × 9 / 16 = 720; a zero second part
            // gives 0, as does an empty Aspect in GetAspectRatio.
            Assert.Equal(720, UISceneCamera.GetAspectRatioHeight("16:9", 1280));
            Assert.Equal(0, UISceneCamera.GetAspectRatioHeight("16:0", 1280));
            Assert.Equal(1.6f, new UISceneCamera.AspectRatio { Aspect = "16:10" }.GetAspectRatio());
            Assert.Equal(0f, new UISceneCamera.AspectRatio().GetAspectRatio());
        }
    }
}
