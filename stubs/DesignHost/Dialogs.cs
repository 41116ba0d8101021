// Stands in for the user in front of Visual Studio's dialogs: every modal form (an editor's form,
// a message box) that opens while the host runs is noted and answered shortly after, by the
// button named in Answer or its close box, so no run or test waits on a click.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DesignHost
{
	public static class Dialogs
	{
		public static readonly List<string> Seen = new List<string>();
		/// <summary>The button the user presses in the dialogs that open (their close box when none has this text).</summary>
		public static string Answer;
		static System.Threading.Timer timer;

		public static void Start()
		{
			if (timer == null) timer = new System.Threading.Timer(delegate { CloseModal(); }, null, 300, 300);
		}

		public static void Stop()
		{
			timer?.Dispose();
			timer = null;
		}

		static void CloseModal()
		{
			Form[] open;
			try { open = Application.OpenForms.Cast<Form>().ToArray(); } catch (InvalidOperationException) { return; }
			foreach (Form form in open.Where(f => f.Modal && f.IsHandleCreated && f.Visible))
				form.BeginInvoke((Action)delegate
				{
					// A message box's text is no control: Mono's message box draws it from a field.
					string message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;
					lock (Seen) Seen.Add(form.Text + ": " + string.Join(" ", new[] { message }.Concat(form.Controls.Cast<Control>().Select(c => c.Text)).Where(t => !string.IsNullOrEmpty(t))));
					Button answer = Grid.All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == Answer);
					if (answer != null) answer.PerformClick(); else form.Close();
				});
		}

		public static DialogResult Show(Form form)
		{
			Start();
			return form.ShowDialog();
		}
	}
}
