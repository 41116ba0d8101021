/*
 * Copies files out of this assembly's resources and passes files through an external program given
 * by path, which takes a source and a destination file. Resources come either as manifest streams
 * or, through a ResourceManager, as byte arrays, and are written with FileMode.Create.
 * ExtractCryptFile writes a resource to an intermediate file and runs the program to produce the
 * target. UncryptFiles and UncryptDirectory instead run the program in place over a file list or a
 * folder tree. Each method writes a caught exception to Trace and throws it again.
 */
namespace ObroVik.OL {
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Reflection;
	using System.Resources;

	public class FileInstaller {
		/// <summary>
		/// GetManifestResourceStream returns null when no resource has that name, and callers treat
		/// null as nothing to save.
		/// </summary>
		private static Stream GetFileFromResource(string fileName) {
			try	{
				Assembly thisAssembly = Assembly.GetExecutingAssembly();
				Stream objStream = thisAssembly.GetManifestResourceStream(fileName);
				return objStream;
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message + Environment.NewLine + ex.ToString(), "GetFileFromResource " + fileName);
				throw ex;
			}
		}
		private static void SaveStreamToFile(Stream stream, string fullFileName) {
			try	{
				if (stream != null) {
					// The buffer is sized from stream.Length and filled from the current position.
					// A null stream is skipped, so no target file is created.
					Byte[] buffer = new Byte[stream.Length];
					stream.Read(buffer, 0, (int)stream.Length);
					FileStream fs = null;
					try {
						// FileMode.Create truncates an existing target.
						fs = new FileStream(fullFileName, FileMode.Create, FileAccess.Write);
						fs.Write(buffer, 0, buffer.Length);
						fs.Flush();
					}	
					finally	{
						if (fs != null) fs.Close();
					}
				}
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message + Environment.NewLine + ex.ToString(), "SaveStreamToFile");
				throw ex;
			}
		}
		/// <summary>
		/// Reads resourceID from the resource set named by resource in this assembly; the stored
		/// object must be a byte array or the cast throws.
		/// </summary>
		internal static void ExtractFileFromResource(String resource, String resourceID, String targetFile) {
			try {
				FileStream stream = null;

				ResourceManager rm = new ResourceManager(resource, typeof(EntryPoint).Assembly);
				if (rm == null) throw new Exception(resource + " not found.");
				if (rm != null) {
					byte[] data = (byte[])rm.GetObject(resourceID);
					try {
						// Because the data is fetched first, a failing lookup or cast leaves any
						// existing target file unchanged.
						stream = new FileStream(targetFile, FileMode.Create);
						stream.Write(data, 0, data.Length);
					}	
					finally	{
						if (stream != null) stream.Close();
					}
				}
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message + Environment.NewLine + ex.ToString(), "ExtractFileFromResource");
				throw ex;
			}
		}
		/// <summary>
		/// Waits for the program to exit before returning, so a caller can use or delete the files
		/// right afterwards. The source and the program must exist, and an existing destination is
		/// an error unless overwrite is true.
		/// </summary>
		private static void EncryptFile(string encryptFile, string srcFile, string dstFile, bool overwrite) {
			try {
				System.Diagnostics.Process proc = null;
				
				if (!File.Exists(encryptFile)) throw new FileNotFoundException(encryptFile);
				if (!File.Exists(srcFile)) throw new FileNotFoundException(srcFile);
				if (!overwrite && File.Exists(dstFile)) throw new Exception("File already exists " + dstFile);

				proc = new System.Diagnostics.Process();
				proc.StartInfo.FileName = encryptFile;
				proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
				// Each path is quoted so that one containing spaces stays a single argument, e.g.
				// "C:\A B\x.tmp" "C:\A B\x.dll".
				proc.StartInfo.Arguments = "\"" + srcFile + "\" \"" + dstFile + "\"";
				proc.Start();
				proc.WaitForExit();
				proc.Close();
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "EncryptFile");
				throw ex;
			}
		}
		/// <summary>
		/// Runs a program with the given command line in a hidden window and waits until it exits.
		/// </summary>
		internal static void Execute(string fileName, string arguments) {
			try {
				System.Diagnostics.Process proc = new System.Diagnostics.Process();
				proc.StartInfo.FileName = fileName;
				proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
				proc.StartInfo.Arguments = arguments;
				proc.Start();
				proc.WaitForExit();
				proc.Close();
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "Execute");
				throw ex;
			}
		}
		/// <summary>
		/// A missing file is not an error.
		/// </summary>
		internal static void DeleteFile(string file) {
			try {
				if (File.Exists(file)) File.Delete(file);
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "DeleteFile");
				throw ex;
			}
		}
		internal static void DeleteDirWithFiles(string dir) {
			try {
				// A folder is removed recursively only if its path contains "ObroVik" after
				// the first character. Any other path is left untouched without an error.
				if ((dir.IndexOf("ObroVik") > 0) && Directory.Exists(dir)) Directory.Delete(dir, true);
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "DeleteDir");
				throw ex;
			}
		}
		/// <summary>
		/// Removes a folder only when it has no files and no subfolders; a missing or non-empty
		/// folder is left in place without error.
		/// </summary>
		internal static void DeleteDir(string fullDir) {
			try {
				if (Directory.Exists(fullDir)) {
					string[] files = Directory.GetFiles(fullDir);
					string[] directories = Directory.GetDirectories(fullDir);
					if ((files.Length == 0) && (directories.Length == 0)) Directory.Delete(fullDir);
				}
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "DeleteDir");
				throw ex;
			}
		}
		/// <summary>
		/// Only the two forms-manager products, with one of the four listed indexes, do anything,
		/// and both read from the same resource set. For C:\X\lib.dll the resource is written to
		/// C:\X\lib.&lt;cryptext&gt;, the program turns it into C:\X\lib.dll, and the intermediate
		/// file is deleted. Because overwrite is false, an existing target fails before that
		/// delete.
		/// </summary>
		internal static void ExtractCryptFile(string product, string index, string targetFile, string encryptFile) {
			try {
				if (product.ToUpper() == Consts.productANY.ToUpper()) {
					
				}
				if (product.ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper() || product.ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) {
					if (index.ToUpper() == "crypt2003OL".ToUpper() || index.ToUpper() == "crypt2003XL".ToUpper() || index.ToUpper() == "crypt2005OL".ToUpper() || index.ToUpper() == "crypt2005XL".ToUpper()) {
						string cryptFile = Path.Combine(Path.GetDirectoryName(targetFile), Path.GetFileNameWithoutExtension(targetFile) + "." + Consts.cryptext);
						ExtractFileFromResource(Consts.recourceOBDELIXOlFormsManager, index, cryptFile);
						EncryptFile(encryptFile, cryptFile, targetFile, false);
						DeleteFile(cryptFile);
					}
				}
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message + Environment.NewLine + ex.ToString(), "ExtractCryptFile");
				throw ex;
			}
		}
		/// <summary>
		/// A missing program returns without error. For "a.dll;b.dll;" the trailing empty name
		/// combines to dir itself, which File.Exists rejects, so it is skipped like any name whose
		/// file is absent.
		/// </summary>
		internal static void UncryptFiles(string encryptFile, string dir, string filesList) {
			if (!File.Exists(encryptFile)) {
				return;
			}
			try {
				string[] strArray;
				strArray = filesList.Split(Convert.ToChar(";"));
				
				for (int i = 0; i < strArray.Length; i++) 
					if (File.Exists(Path.Combine(dir, strArray[i])))
						EncryptFile(encryptFile, Path.Combine(dir, strArray[i]), Path.Combine(dir, strArray[i]), true);
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "UncryptFiles");
				throw ex;
			}
		}
		/// <summary>
		/// Searches depth-first and stops at the first file whose text contains "ObroVik". A
		/// folder that does not exist counts as not found.
		/// </summary>
		internal static bool FindUncryptOBDELIXSourceFile(string dir) {
			if (!Directory.Exists(dir)) return false;
			try 
			{
				string[] files = Directory.GetFiles(dir);
				for (int i = 0; i < files.Length; i++) {
					if (!File.Exists(files[i])) {
						continue;
					}
					if (Directory.Exists(files[i])) {
						continue;
					}
					// Every file is read whole as text whatever its type, and all files of a
					// folder are checked before its subfolders.
					StreamReader sr = new StreamReader(File.OpenRead(files[i]));
					string strBody = sr.ReadToEnd();
					sr.Close();
					if (strBody.IndexOf("ObroVik") > -1)
						return true;
				} 
				string[] directories = Directory.GetDirectories(dir);
				foreach(string folder in directories)
					if (FindUncryptOBDELIXSourceFile(folder)) return true;
				return false;
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "UncryptDirectory");
				throw ex;
			}
		}
		/// <summary>
		/// Rewrites files in place, recursively: the files of dir first, then each subfolder in
		/// turn. A missing program or folder returns without error.
		/// </summary>
		internal static void UncryptDirectory(string encryptFile, string dir) {
			if (!File.Exists(encryptFile)) return;
			if (!Directory.Exists(dir)) {
				return;
			}
			try 
			{
				string[] files = Directory.GetFiles(dir);
				for (int i = 0; i < files.Length; i++) {
					if (!File.Exists(files[i])) {
						continue;
					}
					if (Directory.Exists(files[i])) {
						return;
					}
					EncryptFile(encryptFile, files[i], files[i], true);
				} 
				string[] directories = Directory.GetDirectories(dir);
				for (int i = 0; i < directories.Length; i++) UncryptDirectory(encryptFile, directories[i]);
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "UncryptDirectory");
				throw ex;
			}
		}
		/// <summary>
		/// Only productANY with index "encrypt", in any case, writes a file: the "encrypt" entry of
		/// the recourceOBDELIXOlEncrypt set goes to targetFile. The forms-manager products extract
		/// nothing here.
		/// </summary>
		internal static void ExtractFile(string product, string index, string targetFile) {
			try {
				if (product.ToUpper() == Consts.productANY.ToUpper()) {
				   if (index.ToUpper() == "encrypt".ToUpper()) ExtractFileFromResource(Consts.recourceOBDELIXOlEncrypt, "encrypt", targetFile);
				}
				if (product.ToUpper() == Consts.productOBDELIXOlFormsManager.ToUpper()) {
					// no source files
				}
				if (product.ToUpper() == Consts.productOBDELIXXlFormsManager.ToUpper()) {
					// no source files
				}
			}
			catch(Exception ex) {
				Trace.WriteLine(ex.Message, "ExtractFile");
				throw ex;
			}
		}
		/// <summary>
		/// A name that matches no manifest resource writes nothing and raises no error. The stream
		/// is closed here rather than in SaveStreamToFile.
		/// </summary>
		internal static void ExtractFileFromResourceAndSaveIt(string fileName, string targetFullFileFile) {
			try {
				Stream stream = FileInstaller.GetFileFromResource(fileName);
				if (stream != null) {
					try {
						FileInstaller.SaveStreamToFile(stream, targetFullFileFile);
					}	
					finally	{
						if (stream != null) stream.Close();
					}
				}
			}
			catch (Exception ex) {
				Trace.WriteLine(ex.Message, "ExtractFileFromResourceAndSaveIt");
				throw ex;	
			}
		}
	}
}
