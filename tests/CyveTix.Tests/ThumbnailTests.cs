/*
 * Checks the scene-camera thumbnail flow: saving before any capture writes no file, a capture
 * completes only after a frame, the saved file begins with the expected header bytes, and a later
 * capture destroys the previous sprite.
 */
using System.IO;
using CyveTix.Game.UI;
using UnityEngine;
using Xunit;

namespace CyveTix.Tests
{
    public class ThumbnailTests : EngineTest
    {
        [Fact]
        public void ThumbnailSavedAsHalfScreenPng()
        {
            Make<Camera>().backgroundColor = new Color(1, 0, 0);
            var c = Make<UISceneCamera>();
            string path = UISceneCamera.SnapShotName(3);
            File.Delete(path);
            UISceneCamera.SaveThumbnail(3);
            Assert.False(File.Exists(path));
            // The capture is deferred, so the sprite stays null until Player.Frame advances the
            // engine.
            UISceneCamera.TakeThumbnail();
            Assert.Null(c.ThumbnailSprite);
            Player.Frame(.1f);
            Assert.Equal(960, c.ThumbnailSprite.rect.width);
            Assert.Equal(new Color(1, 0, 0), c.ThumbnailSprite.texture.GetPixel(959, 539));
            UISceneCamera.SaveThumbnail(3);
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 3, 192, 0, 0, 2, 28 }, File.ReadAllBytes(path)[..24]);
            var old = c.ThumbnailSprite;
            UISceneCamera.TakeThumbnail();
            Player.Frame(.1f);
            // Unity's overloaded equality makes a destroyed object compare equal to null, so this
            // asserts that the second capture destroyed the first sprite.
            Assert.True(old == null && old.texture == null);
        }
    }
}
