using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelteLor
{
	/// <summary>
	/// The error dialog of every ObroVik part: a caption, a message, and the exception's details
	/// behind a "Details" button. Where no user can answer (a non-interactive session), the error
	/// goes to the error output and the default button's answer comes back.
	/// </summary>
	internal class OBDELIXExceptionManager
	{
		/// <summary>
		/// Which of the dialog's buttons is the default one; Default keeps the first.
		/// </summary>
		public enum UserErrorDefaultButton
		{
			Default = 0,
			Button1 = 1,
			Button2 = 2,
			Button3 = 3
		}

		public static DialogResult ShowDialog(string caption, string message, Exception e,
			MessageBoxButtons buttons, MessageBoxIcon icon, UserErrorDefaultButton defaultButton)
		{
			DialogResult[] answers = Answers(buttons);
			int index = defaultButton == UserErrorDefaultButton.Default ? 0 : (int)defaultButton - 1;
			if (index >= answers.Length) index = answers.Length - 1;
			if (!Environment.UserInteractive)
			{
				Console.Error.WriteLine(caption + message);
				if (e != null) Console.Error.WriteLine(e.ToString());
				return answers[index];
			}
			using (Form form = new Form())
			{
				form.Text = caption;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.MinimizeBox = form.MaximizeBox = false;
				form.ClientSize = new Size(460, 130);
				Label text = new Label();
				text.Text = message;
				text.SetBounds(12, 12, 436, 60);
				form.Controls.Add(text);
				TextBox details = new TextBox();
				details.Multiline = true;
				details.ReadOnly = true;
				details.ScrollBars = ScrollBars.Both;
				details.Text = e == null ? string.Empty : e.ToString();
				details.SetBounds(12, 120, 436, 160);
				details.Visible = false;
				form.Controls.Add(details);
				Button more = new Button();
				more.Text = "Details";
				more.SetBounds(12, 88, 80, 26);
				more.Click += delegate
				{
					details.Visible = !details.Visible;
					form.ClientSize = new Size(460, details.Visible ? 292 : 130);
				};
				form.Controls.Add(more);
				for (int i = 0; i < answers.Length; i++)
				{
					Button button = new Button();
					button.Text = answers[i].ToString();
					button.DialogResult = answers[i];
					button.SetBounds(460 - (answers.Length - i) * 92, 88, 80, 26);
					form.Controls.Add(button);
					if (i == index) form.AcceptButton = button;
					if (answers[i] == DialogResult.Cancel || answers.Length == 1) form.CancelButton = button;
				}
				return form.ShowDialog();
			}
		}

		/// <summary>
		/// Shows an error raised in a part's own code; the caller goes on afterwards.
		/// </summary>
		public static void DoError(Exception e, object sender, string whereHappened)
		{
			string caption = string.Format("{0} error: ", sender == null ? "ObroVik" : sender.GetType().FullName);
			ShowDialog(caption, "Error occured in " + whereHappened + ". See 'Details' section to get more detailed information about the error.",
				e, MessageBoxButtons.OK, MessageBoxIcon.Error, UserErrorDefaultButton.Default);
		}

		private static DialogResult[] Answers(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: return new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore: return new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				case MessageBoxButtons.YesNoCancel: return new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.YesNo: return new DialogResult[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.RetryCancel: return new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
			}
			return new DialogResult[] { DialogResult.OK };
		}
	}
}
