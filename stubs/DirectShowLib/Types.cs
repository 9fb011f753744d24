// Stand-in for DirectShowLib: the DirectShow types, constants and helpers WDMCapture uses.
// DirectShow (Windows COM, a camera) is not available here: no devices are found and no graph can be made.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib {

	public enum EventCode {
		VideoSizeChanged = 0x0A
	}

	public enum OABool {
		False = 0,
		True = -1
	}

	[Flags]
	public enum WindowStyle {
		ClipChildren = 0x02000000,
		Child = 0x40000000
	}

	public enum PinDirection {
		Input,
		Output
	}

	public enum VfwCompressDialogs {
		Config = 0x01
	}

	public struct DsCAUUID {
		public int cElems;
		public IntPtr pElems;
	}

	public class AMMediaType {
		public Guid majorType;
		public Guid subType;
		public Guid formatType;
		public IntPtr formatPtr;
	}

	// Only the used fields of VIDEOINFOHEADER and BITMAPINFOHEADER, at their native offsets.
	[StructLayout(LayoutKind.Explicit, Size = 88)]
	public class VideoInfoHeader {
		[FieldOffset(40)] public long AvgTimePerFrame;
		[FieldOffset(48)] public BitmapInfoHeader BmiHeader;
	}

	[StructLayout(LayoutKind.Explicit, Size = 40)]
	public struct BitmapInfoHeader {
		[FieldOffset(4)] public int Width;
		[FieldOffset(8)] public int Height;
		[FieldOffset(14)] public short BitCount;
	}

	public static class FilterCategory {
		public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
	}

	public static class PinCategory {
		public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba");
		public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
	}

	public static class MediaType {
		public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
	}

	public static class MediaSubType {
		public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
	}

	public static class FormatType {
		public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
	}

	// The DirectShow COM classes: none can be created without DirectShow.
	public class FilterGraph {
		public FilterGraph() { throw new NotSupportedException("DirectShow is not available"); }
	}

	public class CaptureGraphBuilder2 {
		public CaptureGraphBuilder2() { throw new NotSupportedException("DirectShow is not available"); }
	}

	public class SampleGrabber {
		public SampleGrabber() { throw new NotSupportedException("DirectShow is not available"); }
	}

	public class DsROTEntry {
		public DsROTEntry(IGraphBuilder graph) { throw new NotSupportedException("DirectShow is not available"); }

		/// <summary>
		/// Empty in this stub, unlike DirectShowLib, where Dispose revokes the graph's running
		/// object table entry; here the constructor throws first anyway.
		/// </summary>
		public void Dispose() {
		}
	}

	public class DsDevice {
		public string Name { get; }
		public string DevicePath { get; }
		public IMoniker Mon { get; }

		// Without DirectShow there is no device of any category.
		public static DsDevice[] GetDevicesOfCat(Guid FilterCategory) {
			return new DsDevice[0];
		}
	}

	public static class DsFindPin {
		public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex) {
			throw new NotSupportedException("DirectShow is not available");
		}
	}

	public static class DsError {
		public static void ThrowExceptionForHR(int hr) {
			if(hr < 0)
				Marshal.ThrowExceptionForHR(hr);
		}
	}

	public static class DsUtils {
		/// <summary>
		/// This stub frees only formatPtr. DirectShowLib's version also releases unkPtr and resets
		/// formatSize, two fields this stub's AMMediaType lacks.
		/// </summary>
		public static void FreeAMMediaType(AMMediaType mediaType) {
			if(mediaType.formatPtr != IntPtr.Zero)
				Marshal.FreeCoTaskMem(mediaType.formatPtr);
			mediaType.formatPtr = IntPtr.Zero;
		}
	}

}
