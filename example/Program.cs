/*
 * Creates a 640x480 form, opens a CD2DSurfaceRender on its handle, and sets the device name from
 * the second argument. It then prints the surface size and the OSD font; the font family from the
 * first argument is supplied through a callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace D2dSurfaceRender.Example
{
    class Program
    {
        // Example.exe <OSD font family> <device name>
        static void Main(string[] args)
        {
            Form form = new Form();
            form.ClientSize = new Size(640, 480);

            CD2DSurfaceRender render = new CD2DSurfaceRender(form.Handle, form.ClientSize.Width, form.ClientSize.Height,
                () => args[0], TextRenderer.MeasureText);
            render.SetDeviceText(args[1]);

            // The handler is hooked before the resize below, so the change to 800x600 reaches
            // ReCreateDevice.
            form.Resize += (sender, e) => render.ReCreateDevice(form.Handle, form.ClientSize.Width, form.ClientSize.Height);
            form.ClientSize = new Size(800, 600);

            Font font = render.GetFont();
            Console.WriteLine("surface: {0}x{1}", render.m_nWidth, render.m_nHeight);
            Console.WriteLine("OSD font: {0}, {1} pt, {2}", font.Name, font.Size, font.Style);
        }
    }
}
