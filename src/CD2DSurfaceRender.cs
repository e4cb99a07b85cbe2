/*
 * Holds the window handle, the window and overlay sizes, and pointers to Direct3D 10, Direct2D,
 * DirectWrite and WIC objects for a renderer, plus the GDI+ font and brushes for its on-screen
 * text. The constructor stores the window and size, sets the overlay strip to 700 by 16, and calls
 * Init to create a white text brush and a black outline brush. SetDeviceText, RefreshOSD and
 * ReCreateDevice only change stored state and raise the two refresh flags that mark the
 * device-name and time text as needing to be rebuilt. GetFont builds the font from the GetOSDFont
 * callback on first use and rebuilds it whenever the callback returns a different family name.
 */
using System;
using System.Drawing;

namespace D2dSurfaceRender
{
    public partial class CD2DSurfaceRender
    {
        #region "Fields"
        private static uint FONT_FAMILY_LENGTH = 8;

        public bool m_bKeepOriginalRatio;
        public bool m_bReverseVideo;
        public bool m_bDisplayPTZBtn;
        /// <summary>
        /// Returns the font family name; GetFont invokes it on every call, so it must be non-null
        /// before GetFont runs.
        /// </summary>
        public DeleGetOSDFont GetOSDFont;
        public DeleMeasureString MeasureString;

        /// <summary>
        /// Overlay strip size in pixels; GetTextHeight multiplies the height by a row index to
        /// place text rows.
        /// </summary>
        public int m_OSDWidth;                                                  //osd width
        public int m_OSDHeight;                                                //osd height
        /// <summary>
        /// Unsigned copies of the int sizes given to the constructor or ReCreateDevice, so a
        /// negative argument wraps to a very large value.
        /// </summary>
        public uint m_nWidth;                                                  // width of window
        public uint m_nHeight;                                                  // height of window

        /// <summary>
        /// Raw handle taken from the constructor's IntPtr; the class stores it but does not create
        /// it.
        /// </summary>
        private unsafe HWND__* m_hwnd = null;

        //render target
        private unsafe ID3D10Device* m_pDevice = null;
        private unsafe ID3D10Texture2D* m_pOffscreenTexture = null;
        private unsafe ID3D10RenderTargetView* m_pRenderTargetView = null;
        private unsafe ID3D10Texture2D* m_pDepthStencil = null;
        private unsafe ID3D10DepthStencilView* m_pDepthStencilView = null;
        private unsafe IDXGISwapChain* m_pSwapChain = null;

        //d2d render target
        private unsafe ID2D1RenderTarget* m_pBackBufferRT = null;                         //like direct3d render target
        private unsafe ID2D1BitmapBrush* m_pGridPatternBitmapBrush = null;

        private unsafe ID2D1Factory* m_pD2DFactory = null;

        //d2d texture
        private unsafe ID2D1RenderTarget* m_pRenderTarget = null;
        private unsafe ID2D1Bitmap* m_pBitmap = null;

        //d2d osd
        private unsafe ID2D1Bitmap* m_pBitmapDeviceName = null;
        private unsafe ID2D1Bitmap* m_pBitmapTime = null;
        private unsafe ID2D1Bitmap* m_pBitmapRoundRect = null;

        //for arrow button
        private unsafe ID2D1Bitmap* m_pBitmapUp;
        private unsafe ID2D1Bitmap* m_pBitmapDown;
        private unsafe ID2D1Bitmap* m_pBitmapRight;
        private unsafe ID2D1Bitmap* m_pBitmapLeft;

        private unsafe ID2D1Bitmap* m_pBitmapUpClicked;
        private unsafe ID2D1Bitmap* m_pBitmapDownClicked;
        private unsafe ID2D1Bitmap* m_pBitmapRightClicked;
        private unsafe ID2D1Bitmap* m_pBitmapLeftClicked;

        /// <summary>
        /// Pointer array whose element count is kept separately in m_nBitmapMetaArrayLength, which
        /// the constructor resets to zero.
        /// </summary>
        private unsafe ID2D1Bitmap** m_pBitmapMetaArray = null;
        private int m_nBitmapMetaArrayLength = 0;
        private unsafe int* m_pBitmapMetaWidthArray = null;
        private unsafe int* m_pBitmapMetaHeightArray = null;
        private unsafe int* m_pBitmapMetaXArray = null;
        private unsafe int* m_pBitmapMetaYArray = null;

        /// <summary>
        /// Pointer array whose element count is kept separately in m_nBitmapMaskArrayLength, which
        /// the constructor resets to zero.
        /// </summary>
        private unsafe ID2D1Bitmap** m_pBitmapMaskArray = null;
        private int m_nBitmapMaskArrayLength = 0;
        private unsafe int* m_pBitmapMaskWidthArray = null;
        private unsafe int* m_pBitmapMaskHeightArray = null;
        private unsafe int* m_pBitmapMaskXArray = null;
        private unsafe int* m_pBitmapMaskYArray = null;

        //for direct2d draw text
        private unsafe IDWriteTextLayout* m_pTextLayout_ = null;
        private unsafe IDWriteTextRenderer* m_pTextRenderer_ = null;
        private unsafe ID2D1SolidColorBrush* m_pBackBufferTextBrush = null;
        private unsafe ID2D1SolidColorBrush* m_pOutlineTextBrush = null;   			  // For outline strings
        private unsafe ID2D1SolidColorBrush* m_pIconBackGroundBrush = null;

        //for direct2d draw geometry
        private unsafe ID2D1PathGeometry* m_pPathGeometry = null;

        private unsafe IWICImagingFactory* m_pIWICImagingFactory = null;

        /// <summary>
        /// ReCreateDevice resets both indices to zero whenever the size changes.
        /// </summary>
        private UInt32 m_nFirstTextIndex = 0;
        private UInt32 m_nSecondTextIndex = 0;

        private String m_strDeviceName = null;

        private String m_strDeviceNameTemp = null;
        private String m_strTime = null;
        private String m_strTimeTemp = null;

        /// <summary>
        /// Start true in the constructor and are set true again by RefreshOSD, SetDeviceText and
        /// ReCreateDevice.
        /// </summary>
        private bool m_bRefreshDeviceName;
        private bool m_bRefreshTime;

        /// <summary>
        /// Cached font owned by this object; GetFont disposes and replaces it when the family
        /// changes.
        /// </summary>
        private Font m_fntOSD;
        private Brush m_fntBrush;
        private Brush m_fntOutLineBrush;
#endregion
        #region "Enum definitions"
        /// <summary>
        /// Values run 0 through 9 in declaration order, with LEFT before RIGHT, so they do not
        /// match ARROW_TYPE numbers: PTZ_LEFT is 3 here, while RIGHT_CLICKED is 3 there.
        /// </summary>
        public enum IMAGE_TYPE
        {
            Icon = 0,
            PTZ_UP,
            PTZ_DOWN,
            PTZ_LEFT,
            PTZ_RIGHT,
            PTz_UP_CLICKED,
            PTZ_DOWN_CLICKED,
            PTZ_LEFT_CLICKED,
            PTZ_RIGHT_CLICKED,
            IMAGE,
        }

        public enum ARROW_TYPE : int
        {
            NONE = 0,
            UP_CLICKED = 1,
            DOWN_CLICKED = 2,
            RIGHT_CLICKED = 3,
            LEFT_CLICKED = 4
        }
        #endregion

        #region "Dele"
        public delegate String DeleGetOSDFont();
        public delegate Size DeleMeasureString(String text, System.Drawing.Font font);
        #endregion

        #region "Constructor"
        public unsafe CD2DSurfaceRender(IntPtr nHwnd, int nWidth, int nHeight, DeleGetOSDFont dGetOSDFont, DeleMeasureString dMeasureString)
        {
            m_hwnd = (HWND__*)nHwnd.ToPointer();
            m_nHeight = (uint)nHeight;
            m_nWidth = (uint)nWidth;
            m_bKeepOriginalRatio = false;
            m_bRefreshDeviceName = true;
            m_bRefreshTime = true;

            m_nBitmapMetaArrayLength = 0;
            m_nBitmapMaskArrayLength = 0;

            this.GetOSDFont = dGetOSDFont;
            this.MeasureString = dMeasureString;

            m_OSDWidth = 700;
            m_OSDHeight = 16;

            // Runs last, so both text brushes exist by the time the constructor returns.
            Init();
        }
#endregion

        #region "Except Constructor's method"
        /// <summary>
        /// Sets both refresh flags and always returns 0.
        /// </summary>
        public Int32 RefreshOSD()
        {
            m_bRefreshDeviceName = true;
            m_bRefreshTime = true;
            return 0;
        }

        /// <summary>
        /// Stores the string as given, null included, and marks the device name for rebuilding;
        /// always returns 0.
        /// </summary>
        public Int32 SetDeviceText(String str)
        {
            m_strDeviceName = str;
            m_bRefreshDeviceName = true;
            return 0;
        }

        /// <summary>
        /// Stores the new size, resets both text indices and raises both refresh flags through
        /// RecreateSizedResources; always returns 0.
        /// </summary>
        public int ReCreateDevice(System.IntPtr hwnd, int nWidth, int nHeight)
        {
            m_nWidth = (uint)nWidth;
            m_nHeight = (uint)nHeight;
            m_nFirstTextIndex = 0;
            m_nSecondTextIndex = 0;
            this.RecreateSizedResources();
            return 0;
        }

        /// <summary>
        /// Compares the cached font's Name with the callback's result, for example a cached
        /// "Tahoma" against a returned "Arial", and only then builds a new 9-point bold font.
        /// </summary>
        public Font GetFont()
        {
            if (m_fntOSD == null)
            {
                m_fntOSD = new Font(this.GetOSDFont.Invoke(), 9, FontStyle.Bold);
            }
            else if (!m_fntOSD.Name.Equals(this.GetOSDFont.Invoke()))
            {
                if (m_fntOSD != null)
                {
                    // A font returned by an earlier call is disposed here, so callers must not
                    // keep it across GetFont calls.
                    m_fntOSD.Dispose();
                    m_fntOSD = null;
                }
                m_fntOSD = new Font(this.GetOSDFont.Invoke(), 9, FontStyle.Bold);
            }
            return m_fntOSD;
        }

        public Brush GetFontBrush()
        {
            return m_fntBrush;
        }

        public Brush GetFontOutlineBrush()
        {
            return m_fntOutLineBrush;
        }

        /// <summary>
        /// Height times index, minus one pixel: with height 16, index 1 gives 15 and index 2 gives
        /// 31.
        /// </summary>
        private float GetTextHeight(int index)
        {
            return m_OSDHeight * index - 1;
        }

        private void Init()
        {
            m_fntBrush = new SolidBrush(Color.White);
            m_fntOutLineBrush = new SolidBrush(Color.Black);
        }

        private void RecreateSizedResources()
        {
            this.RefreshOSD();
        }
#endregion
    }
}
