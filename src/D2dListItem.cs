/*
 * Pairs a private Direct2D bitmap pointer with an index string, which the constructor leaves
 * unset.
 */
using System;

namespace D2dSurfaceRender
{
    class D2dListItem
    {
        unsafe private ID2D1Bitmap* bitmap;
        private String m_StrIndex;

        public D2dListItem()
        {
        }
    }
}
