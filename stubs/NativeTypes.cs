// Plain stand-in for the native renderer's types (Win32, Direct3D 10, DXGI, Direct2D, DirectWrite, WIC).
// The renderer is not rebuilt: CD2DSurfaceRender and D2dListItem only hold pointers to these types.

public struct HWND__ { }
/// <summary>
/// Unlike the real interface, declares no methods.
/// </summary>
public struct ID3D10Device { }
public struct ID3D10Texture2D { }
public struct ID3D10RenderTargetView { }
public struct ID3D10DepthStencilView { }
public struct IDXGISwapChain { }
public struct ID2D1RenderTarget { }
public struct ID2D1BitmapBrush { }
public struct ID2D1Factory { }
public struct ID2D1Bitmap { }
public struct IDWriteTextLayout { }
public struct IDWriteTextRenderer { }
public struct ID2D1SolidColorBrush { }
public struct ID2D1PathGeometry { }
public struct IWICImagingFactory { }
