extern alias app;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using app::ImageBase;
using HarmonyLib;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageBase.Tests
{
	/// <summary>
	/// MainDlg as Main builds it, behind its licence check: the check is skipped inside this test
	/// process only, and a test that wants it back calls KeyLock(false).
	/// </summary>
	public class AppTest : IDisposable
	{
		static readonly Harmony harmony = new Harmony("ImageBase.Tests.KeyLock");
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "ib" + Guid.NewGuid().ToString("N"));

		public AppTest()
		{
			Directory.CreateDirectory(Dir);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\ImageBase", false);
			KeyLock(true);
		}

		public void Dispose()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				f.Dispose();
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\ImageBase", false);
			Directory.Delete(Dir, true);
		}

		public static void KeyLock(bool skip)
		{
			MethodInfo check = typeof(MainDlg).GetMethod("CheckKeyLock", BindingFlags.NonPublic | BindingFlags.Static);
			harmony.Unpatch(check, HarmonyPatchType.Prefix, harmony.Id);
			if (skip)
				harmony.Patch(check, new HarmonyMethod(typeof(AppTest).GetMethod(nameof(Skip), BindingFlags.NonPublic | BindingFlags.Static)));
		}

		static bool Skip()
		{
			return false;
		}

		/// <summary>A copy of the empty database that "Создать" copies.</summary>
		public string NewDb(string name)
		{
			string path = Path.Combine(Dir, name);
			using (Stream s = typeof(MainDlg).Assembly.GetManifestResourceStream("ImageBase.emptyDB.idb"))
			using (FileStream f = File.Create(path))
				s.CopyTo(f);
			return path;
		}

		/// <summary>Starts the program on database db, as Main does, and waits until it has opened it.</summary>
		public MainDlg Start(string db)
		{
			new Options().DB = db;
			MainDlg dlg = new MainDlg();
			dlg.Show();
			Pump(() => dlg.Text.Contains(Path.GetFileName(db)) || dlg.IsDisposed);
			return dlg;
		}

		public static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
		}

		public static void Click(object o, string handler)
		{
			Call(o, handler, null, EventArgs.Empty);
		}

		public static void Pump(Func<bool> until, int ms = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (!until() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Assert.True(until(), "timed out");
		}

		/// <summary>
		/// Answers the next modal form that opens over the ones open now, from a timer, as a user
		/// would; the texts it showed are collected in Shown.
		/// </summary>
		public readonly List<string> Shown = new List<string>();

		public void Answer(Action<Form> act)
		{
			List<Form> before = Application.OpenForms.Cast<Form>().ToList();
			Timer t = new Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				Form f = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(x => !before.Contains(x) && x.Visible && x.Modal);
				if (f == null)
					return;
				t.Stop();
				// Mono's message box draws its text itself.
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Shown.Add(string.Join("|", new[] { f.Text, text == null ? "" : (string)text.GetValue(f) }.Concat(All(f).Select(c => c.Text))));
				act(f);
			};
			t.Start();
		}

		public void Answer(DialogResult result)
		{
			Answer(f => f.DialogResult = result);
		}

		public static IEnumerable<Control> All(Control c)
		{
			foreach (Control k in c.Controls)
			{
				yield return k;
				foreach (Control x in All(k))
					yield return x;
			}
		}

		public static void Press(Form f, string text)
		{
			All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
		}
	}
}
