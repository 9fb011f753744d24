// Stand-in for the Guardant hardware-key API: this machine has no key and no key driver.
// It finds no key, so GrdCheck never answers E_Success and MainDlg's licence check refuses.
using System;

namespace Guardant
{
	public enum GrdE { E_Success = 0, E_KeyNotFound = 1 }

	public enum GrdFMR { FMR_Local = 1 }

	public enum GrdCHM { CHM_SingleThread = 0 }

	[Flags]
	public enum GrdFM : uint { FM_NProg = 0x1, FM_Ver = 0x2, FM_Type = 0x4 }

	public enum GrdDT { DT_Default = 0 }

	public enum GrdFMM { FMM_Default = 0 }

	public enum GrdFMI { FMI_USB = 1 }

	public enum GrdLM { LM_Default = 0 }

	public class Handle
	{
	}

	public static class Api32
	{
		public static GrdE GrdStartup(GrdFMR remoteMode)
		{
			return GrdE.E_Success;
		}

		public static Handle GrdCreateHandle(GrdCHM mode)
		{
			return new Handle();
		}

		public static GrdE GrdSetAccessCodes(Handle handle, uint publicCode, uint readCode)
		{
			return GrdE.E_Success;
		}

		public static GrdE GrdSetFindMode(Handle handle, GrdFMR remoteMode, GrdFM flags, uint prog, uint id, uint serial,
			uint ver, uint mask, GrdDT type, GrdFMM models, GrdFMI interfaces)
		{
			return GrdE.E_Success;
		}

		// No key is attached here: login and check find none.
		public static GrdE GrdLogin(Handle handle, GrdLM loginMode)
		{
			return GrdE.E_KeyNotFound;
		}

		public static GrdE GrdCheck(Handle handle)
		{
			return GrdE.E_KeyNotFound;
		}
	}
}
