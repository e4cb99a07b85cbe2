/*
 * Runs CD2DSurfaceRender against a zero window handle and a fake text measurer, and checks its two
 * brushes, its cached OSD font and its re-creation at a new size.
 */
using System;
using System.Drawing;
using Xunit;

namespace D2dSurfaceRender.Tests
{
    public class CD2DSurfaceRenderTests
    {
        private string m_strFontFamily = "DejaVu Sans";

        /// <summary>
        /// The font callback reads the field on every call, so a test can change the family later.
        /// The measurer gives 7 pixels per character by 16 high, so "Camera 1" measures 56x16.
        /// </summary>
        private CD2DSurfaceRender Open()
        {
            return new CD2DSurfaceRender(IntPtr.Zero, 640, 480, () => m_strFontFamily, (text, font) => new Size(text.Length * 7, 16));
        }

        [Fact]
        public void OpeningASurfaceHandsOutTheTextAndOutlineBrushes()
        {
            CD2DSurfaceRender render = Open();

            Assert.NotNull(render.GetFontBrush());
            Assert.NotNull(render.GetFontOutlineBrush());
            Assert.NotSame(render.GetFontBrush(), render.GetFontOutlineBrush());
        }

        [Fact]
        public void GetFontFollowsTheFamilyThatGetOSDFontNames()
        {
            CD2DSurfaceRender render = Open();

            Font font = render.GetFont();
            Assert.Equal("DejaVu Sans", font.Name);
            Assert.Equal(9f, font.Size);
            Assert.Equal(FontStyle.Bold, font.Style);
            // While the family is unchanged, the same Font object is returned.
            Assert.Same(font, render.GetFont());

            // Changing the field the callback reads makes the next GetFont build a new Font.
            m_strFontFamily = "DejaVu Serif";
            Font newFont = render.GetFont();
            Assert.NotSame(font, newFont);
            Assert.Equal("DejaVu Serif", newFont.Name);
        }

        [Fact]
        public void ReCreateDeviceTakesTheNewSize()
        {
            CD2DSurfaceRender render = Open();

            // Each of these calls is expected to return zero.
            Assert.Equal(0, render.SetDeviceText("Camera 1"));
            Assert.Equal(0, render.RefreshOSD());
            Assert.Equal(0, render.ReCreateDevice(IntPtr.Zero, 800, 600));
            Assert.Equal(800u, render.m_nWidth);
            Assert.Equal(600u, render.m_nHeight);
        }
    }
}
