/*
 * Exercises the encryption helpers and destructible terrain through their static methods.
 * Encryption must round-trip text and return the full MD5 digest. Terrain tests share one 200 by
 * 100 texture shown on a 20 by 10 world-unit box, so each world unit covers ten pixels. Each
 * destruction counts transparent pixels, and RestoreLevel must bring the count back to zero
 * between shapes.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 27: the encryption tools.
    public class EncryptionToolsTests : GameTest
    {
        [Fact]
        public void EncryptThenDecryptGivesTheTextBack()
        {
            // The text includes the non-ASCII "á", so the round trip also covers text beyond
            // ASCII.
            const string key = "0123456789abcdefghijklmn";
            string secret = EncryptionTools.Encrypt("Conquista de Atlántida", key);
            Assert.NotEqual("Conquista de Atlántida", secret);
            Assert.Equal("Conquista de Atlántida", EncryptionTools.Decrypt(secret, key));
        }

        [Fact]
        public void Md5GivesTheFullDigest()
        {
            // The expected value is the whole digest as 32 lowercase hex characters, computed
            // separately, so a shortened or uppercase result fails.
            string full = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes("Invasor"))).ToLowerInvariant();
            Assert.Equal(full, EncryptionTools.EncryptMD5("Invasor"));
        }
    }

    // Job 22: destructible terrain.
    public class TerrainDestructionTests : GameTest
    {
        readonly Texture2D texture = new Texture2D(200, 100) { wrapMode = TextureWrapMode.Clamp };
        readonly GameObject blast = Host.Prefab("Blast");
        readonly TerrainDestruction terrain;

        public TerrainDestructionTests()
        {
            GameObject level = Make("Level", typeof(SpriteRenderer), typeof(BoxCollider));
            level.GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
            level.GetComponent<BoxCollider>().size = new Vector3(20, 10, 1);
            terrain = Make("Main Camera", typeof(TerrainDestruction)).GetComponent<TerrainDestruction>();
            // The component stays disabled until its blast graphic is set, then is enabled through
            // what setLevel returns.
            terrain.enabled = false;
            terrain.blastGraphic = blast;
            terrain.setLevel(level).enabled = true;   // as GameManager.Start joins them
            Host.Frame();
        }

        /// <summary>
        /// Counts fully transparent pixels, so zero means the level is intact.
        /// </summary>
        int Cleared() => texture.GetPixels().Count(p => p.a == 0);

        [Fact]
        public void RadiusClearsTheCircleAndShowsTheBlast()
        {
            // The ray hits the box at x = -5 on a span of -10 to 10, so u = 0.25 and v = 0.5,
            // which is pixel (50, 50).
            Physics.Raycast(new Vector3(-5, 0, -10), Vector3.forward, out RaycastHit hit);
            TerrainDestruction.DestroyRadius(hit.point, hit.textureCoord, 20);

            // The bound is strict: (69, 50) is 361 from the centre and cleared, while (70, 50) is
            // 400 and kept.
            for (int x = 0; x < 200; x++)
                for (int y = 0; y < 100; y++)
                    Assert.Equal((50 - x) * (50 - x) + (50 - y) * (50 - y) < 400, texture.GetPixel(x, y).a == 0);
            Assert.False(TerrainDestruction.CheckPixel(new Vector2(0.25f, 0.5f)));
            Assert.True(TerrainDestruction.CheckPixel(new Vector2(0.75f, 0.5f)));

            Host.Frame();
            GameObject shown = GameObject.Find("Blast(Clone)");
            Assert.NotNull(shown);
            Assert.Equal(new Vector3(0.2f, 0.2f, 0.2f), shown.transform.localScale);
            // Unity's Vector3 equality allows a small tolerance, so float rounding in the position
            // does not fail the check.
            Assert.True(new Vector3(-5, 0, -0.1f) == shown.transform.position, shown.transform.position + " " + hit.point);
            NoErrors();
        }

        [Fact]
        public void SquareAndLasersClearTheirShapesAndQuitRestores()
        {
            TerrainDestruction.DestroySquare(new Vector2(0.5f, 0.1f));      // x 60..139, y 10..39
            Assert.Equal(80 * 30, Cleared());
            Assert.Equal(0f, texture.GetPixel(60, 10).a);
            Assert.Equal(1f, texture.GetPixel(59, 10).a);
            Assert.Equal(1f, texture.GetPixel(60, 40).a);

            TerrainDestruction.RestoreLevel();
            Assert.Equal(0, Cleared());

            TerrainDestruction.DestroyLaserVertical(new Vector2(0.1f, 0.5f)); // columns 0..69, all rows
            Assert.Equal(70 * 100, Cleared());
            TerrainDestruction.RestoreLevel();

            TerrainDestruction.DestroyLaserHorizontal(new Vector2(0.5f, 0.5f), true);  // x 100.., rows 20..79
            Assert.Equal(100 * 60, Cleared());
            Assert.Equal(1f, texture.GetPixel(99, 50).a);
            TerrainDestruction.RestoreLevel();
            TerrainDestruction.DestroyLaserHorizontal(new Vector2(0.5f, 0.5f), false); // x ..100
            // Aiming left also clears column 100, which the rightward laser started from, giving
            // 101 columns instead of 100.
            Assert.Equal(101 * 60, Cleared());

            Host.Reset();   // quitting the level: the next level's Awake restores the texture
            Make("Main Camera", typeof(TerrainDestruction));
            Assert.Equal(0, Cleared());
            NoErrors();
        }
    }
}
