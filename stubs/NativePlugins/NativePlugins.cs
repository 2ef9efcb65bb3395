// Stand-in for the native share sheet plug-in: no sheet opens; it prints the share text and
// whether a screenshot is attached ("[share] …").
using System;

namespace VoxelBusters.NativePlugins
{
	public delegate void SharingCompletion(string result);

	public class ShareSheet
	{
		public string Text { get; set; }

		public bool HasScreenshot { get; private set; }

		public void AttachScreenShot()
		{
			HasScreenshot = true;
		}
	}

	public static class NPBinding
	{
		public static readonly UserInterface UI = new UserInterface();
		public static readonly Sharing Sharing = new Sharing();
	}

	public class UserInterface
	{
		public void SetPopoverPointAtLastTouchPosition()
		{
		}
	}

	public class Sharing
	{
		public void ShowView(ShareSheet shareSheet, SharingCompletion onCompletion)
		{
			Console.WriteLine("[share] " + shareSheet.Text + (shareSheet.HasScreenshot ? " (with a screenshot)" : string.Empty));
		}
	}
}
