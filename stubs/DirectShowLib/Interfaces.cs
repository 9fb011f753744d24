// Stand-in for DirectShowLib: the DirectShow interfaces WDMCapture calls, as plain C# interfaces.
// DirectShow (Windows COM) is not available here, so nothing on this machine implements them.
using System;

namespace DirectShowLib {

	/// <summary>
	/// This stub declares no members, unlike DirectShowLib, where IBaseFilter is a COM interface
	/// with methods such as EnumPins and QueryFilterInfo.
	/// </summary>
	public interface IBaseFilter {
	}

	public interface IPin {
	}

	public interface IMediaSample {
	}

	public interface IGraphBuilder {
		int AddFilter(IBaseFilter pFilter, string pName);
		int RemoveFilter(IBaseFilter pFilter);
		int EnumFilters(out IEnumFilters ppEnum);
	}

	public interface ICaptureGraphBuilder2 {
		int SetFiltergraph(IGraphBuilder pfg);
		int RenderStream(Guid PinCategory, Guid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
	}

	public interface IEnumFilters {
		int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched);
	}

	public interface IMediaControl {
		int Run();
		int Stop();
	}

	public interface IMediaEventEx {
		int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
		int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
		int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
	}

	public interface IVideoWindow {
		int put_WindowStyle(WindowStyle WindowStyle);
		int put_Visible(OABool Visible);
		int put_Owner(IntPtr Owner);
		int put_MessageDrain(IntPtr Drain);
		int put_FullScreenMode(OABool FullScreenMode);
		int SetWindowPosition(int Left, int Top, int Width, int Height);
		int NotifyOwnerMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
	}

	public interface ISampleGrabber {
		int SetMediaType(AMMediaType pType);
		int GetConnectedMediaType(AMMediaType pType);
		int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
	}

	public interface ISampleGrabberCB {
		int SampleCB(double SampleTime, IMediaSample pSample);
		int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
	}

	public interface IAMStreamConfig {
		int SetFormat(AMMediaType pmt);
		int GetFormat(out AMMediaType pmt);
	}

	public interface ISpecifyPropertyPages {
		int GetPages(out DsCAUUID pPages);
	}

	public interface IAMVfwCompressDialogs {
		int ShowDialog(VfwCompressDialogs iDialog, IntPtr hwnd);
	}

}
