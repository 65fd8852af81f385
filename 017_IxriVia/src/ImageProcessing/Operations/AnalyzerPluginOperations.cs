using System;
using System.Runtime.InteropServices;
using IxriVia.Win32;
using System.Windows.Forms;

namespace IxriVia.ImageProcessing.Operations
{
    /// <summary>
    /// Loads a native library and calls its RegisterPlugin and ProcessImage exports through
    /// delegates.
    /// </summary>
    public class AnalyzerPluginWrapper
    {
        [StructLayout(LayoutKind.Sequential)]
        public partial struct ImageContainer
        {
            public enum Format {
              fString=0,       // pStr points to a string (which length is calculated on external pixel copy)
              f8bitGrayscale=1,    // 8-bit pixels, grayscale 
              f16bitGrayscale=33,   // 16-bit integer pixels, grayscale
              f24bitColor =3,    // 24-bit pixels, triples of (blue, green red)
              f32bitColor =4,    // 32-bit pixels, INTEL byte order (blue, green, red, unspecified) every 4 bytes
              f24bitColorPlanar=19, //10bit int precision, 3x(OriginalWidth x OriginalHeight) pixels (e.g., CIE_XYZ),
              f32bitFloat=20,    // 32-bit float, 1x(OriginalWidth x OriginalHeight) pixels,
              f64bitFloat=24,    // 64-bit float, 1x(OriginalWidth x OriginalHeight) pixels,
              f64bitComplex=40 };   // 64-bit COMPLEX (two 64-bit floats), 1x(OriginalWidth x OriginalHeight) pixels, 

              /// <summary>
              /// The struct is marshalled sequentially, so field order and types must match the
              /// native layout.
              /// </summary>
              public int Width;        // PSF considers the image is always rectangular
              public int Height;
              public int BytesPerLine;  // number of bytes in line including padding
              public Format PixelFormat;
              public IntPtr Map;    // pointer to pixel array
              public IntPtr Palette;    // pointer to palette array (256 * 3 bytes, r g b) if desired
              public IntPtr Options; // handle to a text-list of options (passed within the request)


              // BitmapPlane only supports gray scale image
              public void SetImage(BitmapPlane plane, IntPtr fixedPixels)
              {
                  // A BitmapPlane holds one float per pixel, so the image is always handed over as
                  // 32-bit float.
                  PixelFormat = Format.f32bitFloat;
                  Width = plane.Width;
                  Height = plane.Height;
                  // Lines have no padding, e.g. a width of 100 gives 400 bytes per line.
                  BytesPerLine = Width * 4;
                  // fixedPixels must stay pinned for as long as native code may read Map.
                  Map = fixedPixels;
                  Palette = IntPtr.Zero;
                  Options = IntPtr.Zero;
              }

              public BitmapPlane GetImage()
              {
                  var plane = new BitmapPlane();
                  GetImage(plane);
                  return plane;
              }
        }

        public const int cmdCreateImageWindow = 2;
        public const int cmdGetMainWindowHandle = 4;
        public const int cmdUpdateProgress = 5;

        public delegate bool AnalyzerCallback(int command, IntPtr Data);
        public delegate Boolean LibRegisterPlugin(IntPtr callback ); // ret True=OK
        public delegate Int32 LibProcessImage( Int32 tag,  IntPtr image); // ret: 0=OK; 1=No Change; 4=Unsupported Format;  else - see manual

        // Struct used by cmdCreateImageWindow interface
        [StructLayout(LayoutKind.Sequential)]
        public struct CreateImageWindow
        {
            public IntPtr Name;      // given to the callee is a name to be considered as a layer name (compatible with IMCollection->CompatibleLayerHandle)
            public AnalyzerPluginWrapper.ImageContainer Image;    // Description of the image to create
        }

        private IntPtr _hModule;
        private IntPtr _analyzerCallbackPtr;
        private IntPtr _registerPluginPtr;
        private IntPtr _processImagePtr;

        private AnalyzerPluginWrapper.LibProcessImage _processImage;
        /// <summary>
        /// The delegate is kept in a field so it stays reachable while native code holds the
        /// function pointer made from it.
        /// </summary>
        private AnalyzerPluginWrapper.AnalyzerCallback _analyzerCallback;


        // Load library
        public AnalyzerPluginWrapper(String fileName)
        {
            _hModule = Win32API.LoadLibrary(fileName);
            // Each failure below leaves the object unusable. The constructor throws before
            // _processImage is set.
            if (_hModule == IntPtr.Zero)
                throw new Win32Exception();

            // Get pointers to generic plugin entry points
            _registerPluginPtr = Win32API.GetProcAddress(_hModule, "RegisterPlugin");
            if (_registerPluginPtr == IntPtr.Zero)
                throw new Win32Exception();

            _processImagePtr = Win32API.GetProcAddress(_hModule, "ProcessImage");
            if (_processImagePtr == IntPtr.Zero)
                throw new Win32Exception();

            // The ProcessImage delegate is created once here. The RegisterPlugin delegate is
            // created on each registration.
            _processImage = (AnalyzerPluginWrapper.LibProcessImage)Marshal.GetDelegateForFunctionPointer(_processImagePtr, typeof(AnalyzerPluginWrapper.LibProcessImage));
        }

        ~AnalyzerPluginWrapper()
        {
            // Frees the library on finalization. Delegates and pointers into it must not be used
            // afterwards.
            Win32API.FreeLibrary(_hModule);
        }

        // Using dynamic function pointers specified by the host application

        // Register
        public bool RegisterPlugin(AnalyzerPluginWrapper.AnalyzerCallback analyzerCallback)
        {
            // The callback is stored before its function pointer is taken, so the field keeps it
            // reachable.
            _analyzerCallback = analyzerCallback;

            AnalyzerPluginWrapper.LibRegisterPlugin libRegisterPlugin =
                (AnalyzerPluginWrapper.LibRegisterPlugin)Marshal.GetDelegateForFunctionPointer(_registerPluginPtr, typeof(AnalyzerPluginWrapper.LibRegisterPlugin));
            _analyzerCallbackPtr = Marshal.GetFunctionPointerForDelegate(_analyzerCallback);
            return libRegisterPlugin(_analyzerCallbackPtr);
        }

        // ProcessImage
        public bool ProcessImage(int tag, ref AnalyzerPluginWrapper.ImageContainer image)
        {
            int result;

            // The struct is copied into a temporary unmanaged block. Changes made by the native
            // side are not copied back into image.
            var imagePtr = Marshal.AllocHGlobal(Marshal.SizeOf(image));
            try
            {
                // The block is freshly allocated, so there is no old content to release.
                Marshal.StructureToPtr(image, imagePtr, false);
                result = _processImage(tag, imagePtr);
            }
            finally
            {
                Marshal.FreeHGlobal(imagePtr);
            }

            // Return codes: 0 means changed (true), 1 means no change (false), 4 means unsupported
            // format. Any other code throws with its value.
            switch (result)
            {
                case 0: return true;
                case 1: return false;
                case 4: throw new Exception("Unsupported pixel format");
                default: throw new Exception(String.Format("Error processing image (error code: {0})", result));
            }
        }
    }

    public partial class AnalyzerPluginOperations : BitmapOperation
    {
        public AnalyzerPluginWrapper Library;
        public int OperationTag;

        private bool _gotNewImage;
        private BitmapPlane _dstPlane;

        public AnalyzerPluginOperations()
        {
        }

        public AnalyzerPluginOperations(String libraryFileName)
        {
            Library = new AnalyzerPluginWrapper(libraryFileName);
            // Registers this instance's callback. A false return from the library is turned into
            // an exception.
            if (!Library.RegisterPlugin(analyzerCallback))
                throw new Exception("Plugin registration failed");
        }

        unsafe private bool analyzerCallback(int command, IntPtr Data)
        {
            switch (command)
            {
                // Progress updates are acknowledged and otherwise ignored.
                case AnalyzerPluginWrapper.cmdUpdateProgress:
                    return true;

                case AnalyzerPluginWrapper.cmdGetMainWindowHandle:
                    // Data points to a window-handle slot that receives the handle of the first
                    // open form. This requires at least one open form.
                    var hMain = (IntPtr*)(void*)Data;
                    *hMain = Application.OpenForms[0].Handle;
                    return true;

                case AnalyzerPluginWrapper.cmdCreateImageWindow:
                    // Reads the image description, then copies its pixels into _dstPlane.
                    // _dstPlane must be assigned before the plugin issues this command.
                    var image = (AnalyzerPluginWrapper.CreateImageWindow)Marshal.PtrToStructure(Data, typeof(AnalyzerPluginWrapper.CreateImageWindow));
                    image.Image.GetImage(_dstPlane);                    
                    _gotNewImage = true;
                    return true;

                default:
                    // Unknown commands report false to the plugin.
                    return false;
            }
        }

        public void Apply(BitmapPlane SrcPlane, BitmapPlane DstPlane)
        {            
            ApplyToPlane(SrcPlane, DstPlane);
        }

        private object _sync = new object();
        
    }
}
