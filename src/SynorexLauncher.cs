/*
 * Runs a Node.js desktop script without a console window and shows any failure in a message box.
 * Main checks that the script and two companion files sit beside the executable, then picks a
 * node.exe from the bundled runtime folder, a fixed fallback path, or the first PATH entry that
 * holds one. It runs the script with the executable's folder as working directory and turns a
 * non-zero exit code into an error carrying the script's stderr text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

internal static class SynorexLauncher {
  [STAThread]
  static void Main() {
    try {
      string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
      string script = Path.Combine(baseDirectory, "desktop-launch.mjs");
      // If any of the three files is missing, the launcher stops before it looks for a runtime.
      if (!File.Exists(script) || !File.Exists(Path.Combine(baseDirectory, "index.html")) || !File.Exists(Path.Combine(baseDirectory, "desktop-package.json"))) {
        throw new Exception("应用文件缺失，请解压并保留完整 PRIVEREN电脑应用目录，不要单独移动 EXE。");
      }
      string node = Path.Combine(baseDirectory, "runtime", "node.exe");
      if (!File.Exists(node)) {
        // This path is tried only when the bundled runtime is absent, and if it is also missing
        // the PATH search below runs.
        node = @"D:\DevTools\NodeJS\node.exe";
      }
      if (!File.Exists(node)) {
        node = null;
        string environmentPath = Environment.GetEnvironmentVariable("PATH") ?? "";
        foreach (string pathEntry in environmentPath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
          // Quotes are trimmed so quoted PATH entries still combine, and the first match in PATH
          // order wins.
          string candidate = Path.Combine(pathEntry.Trim('"'), "node.exe");
          if (pathEntry.Trim('"').Length > 0 && File.Exists(candidate)) {
            node = candidate;
            break;
          }
        }
      }
      if (node == null) {
        throw new Exception("未找到运行环境。请使用包含 runtime\\node.exe 的完整电脑版目录，或安装 Node.js 20 或以上版本后重试。");
      }
      // The script path is quoted so a folder with spaces stays one argument.
      ProcessStartInfo startInfo = new ProcessStartInfo(node, "\"" + script + "\"");
      startInfo.WorkingDirectory = baseDirectory;
      startInfo.UseShellExecute = false;
      startInfo.CreateNoWindow = true;
      startInfo.RedirectStandardError = true;
      using (Process process = Process.Start(startInfo)) {
        // Stderr is read to its end before WaitForExit, so a full pipe cannot leave the child
        // waiting forever.
        string errorText = process.StandardError.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0) {
          throw new Exception(errorText);
        }
      }
    } catch (Exception exception) {
      // Every failure ends here, including a non-zero exit whose message is the script's stderr,
      // and Main then returns normally.
      MessageBox.Show(exception.Message, "PRIVEREN", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
  }
}
