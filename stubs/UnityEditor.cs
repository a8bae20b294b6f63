// Stand-in for the Unity editor's file panels (UnityEditor.EditorUtility): the Unity editor is the host and is not
// rebuilt. A panel prints its title and folder, then reads the answer, a file name, from standard input: a name
// without a folder is taken in the panel's folder, one without an extension gets the panel's. An empty line or the
// end of input is a cancel, answered "" as the editor's panels do.
using System;
using System.IO;

namespace UnityEditor
{
	public static class EditorUtility
	{
		public static string OpenFilePanel(string title, string directory, string extension)
		{
			return Ask(title, directory, extension);
		}

		public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
		{
			return Ask(title + " [" + defaultName + "]", directory, extension);
		}

		static string Ask(string title, string directory, string extension)
		{
			Console.WriteLine(title + " in " + directory + ":");
			string answer = (Console.ReadLine() ?? string.Empty).Trim();
			if (answer.Length == 0)
			{
				return string.Empty;
			}
			if (Path.GetExtension(answer).Length == 0)
			{
				answer += "." + extension;
			}
			return Path.Combine(directory, answer);
		}
	}
}
