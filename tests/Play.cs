// The harness of the job tests: runs play/ (play.dll beside the test assembly) in a process of its
// own, `--platform P --data DIR --web URL`, feeds it a script of commands on standard input and
// returns what it printed. Each run gets a fresh temporary data folder unless it is given one to
// continue a save. The web host defaults to a closed loopback port, so no run reaches another host.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

sealed class Play : IDisposable
{
	const string Done = "~script-done~";
	static readonly TimeSpan Timeout = TimeSpan.FromSeconds(300);

	readonly Process _process;
	readonly Stopwatch _clock = Stopwatch.StartNew();
	readonly StringBuilder _output = new StringBuilder();
	int _read;
	readonly bool _ownData;

	public readonly string Data;

	public Play(string platform = "LinuxEditor", string data = null, string web = "http://127.0.0.1:1")
	{
		_ownData = data == null;
		Data = data ?? Directory.CreateTempSubdirectory("jobtests-").FullName;
		var start = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			StandardInputEncoding = new UTF8Encoding(false), StandardOutputEncoding = Encoding.UTF8, StandardErrorEncoding = Encoding.UTF8,
		};
		foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "play.dll"), "--platform", platform, "--data", Data, "--web", web })
			start.ArgumentList.Add(arg);
		_process = Process.Start(start);
		_process.OutputDataReceived += (_, e) => Append(e.Data);
		_process.ErrorDataReceived += (_, e) => Append(e.Data);
		_process.BeginOutputReadLine();
		_process.BeginErrorReadLine();
	}

	/// <summary>Runs a script to its end in a fresh process and returns all it printed.</summary>
	public static string Run(string script, string platform = "LinuxEditor", string data = null, string web = "http://127.0.0.1:1")
	{
		using (var play = new Play(platform, data, web)) return play.Finish(script);
	}

	/// <summary>Runs the commands and returns what they printed, leaving the game running.</summary>
	public string Send(string script)
	{
		_process.StandardInput.Write(script + "\ntap " + Done + "\n");
		_process.StandardInput.Flush();
		lock (_output) {
			while (!_output.ToString().Contains("nothing to tap: " + Done)) {
				if (_clock.Elapsed > Timeout || _process.HasExited) break;
				Monitor.Wait(_output, 100);
			}
			_output.Replace("> tap " + Done + "\n", "").Replace("nothing to tap: " + Done + "\n", "");
		}
		Assert.True(_clock.Elapsed <= Timeout, "play timed out");
		return Take();
	}

	/// <summary>Runs the last commands, ends the input (the game quits) and returns what was printed.</summary>
	public string Finish(string script = "")
	{
		_process.StandardInput.Write(script + "\n");
		_process.StandardInput.Close();
		var left = Timeout - _clock.Elapsed;
		Assert.True(left > TimeSpan.Zero && _process.WaitForExit((int)left.TotalMilliseconds), "play timed out");
		_process.WaitForExit();
		return Take();
	}

	void Append(string line)
	{
		if (line == null) return;
		lock (_output) {
			_output.Append(line).Append('\n');
			Monitor.PulseAll(_output);
		}
	}

	string Take()
	{
		string text;
		lock (_output) {
			text = _output.ToString(_read, _output.Length - _read);
			_read = _output.Length;
		}
		Assert.DoesNotContain("[Exception]", text);
		return text;
	}

	public void Dispose()
	{
		if (!_process.HasExited) _process.Kill(true);
		_process.Dispose();
		if (_ownData) Directory.Delete(Data, true);
	}
}
