using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Controller.IRC5.Controllable;
using DRAVEVIO.Robotics.Paint.Controller.IRC5.IOSystem;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Paint;

namespace Example
{
	/// <summary>
	/// Does the host's part: joins the TPU paint controls to the stand-in controller.
	/// Arguments KEY=VALUE: Handler=CompactCbs|CompactCbsII, Options=a;b, Program=index:name,
	/// Material=index:name, Language=English|German; any other key is a signal with its value.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Dictionary<string, string> settings = new Dictionary<string, string>();
			settings["Handler"] = "CompactCbs";
			settings["Options"] = "Conveyor Tracking on PIB";
			Dictionary<string, double> signalValues = new Dictionary<string, double>();

			foreach (string arg in args)
			{
				string[] keyValue = arg.Split(new char[] { '=' }, 2);
				if (Array.IndexOf(new string[] { "Handler", "Options", "Program", "Material", "Language" }, keyValue[0]) >= 0)
					settings[keyValue[0]] = keyValue[1];
				else
					signalValues[keyValue[0]] = Double.Parse(keyValue[1], System.Globalization.CultureInfo.InvariantCulture);
			}

			// the stand-in controller, with a signal at 0 for each signal argument
			List<IOSignal> signals = new List<IOSignal>();
			foreach (string name in signalValues.Keys)
				signals.Add(new IOSignal(name));
			IOSystem ioSystem = new IOSystem(signals.ToArray());
			DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint.Controller paintController =
				new DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint.Controller(
					new DRAVEVIO.Robotics.Paint.Controller.IRC5.Controller(settings["Options"].Split(';')),
					new Conveyor(ioSystem));

			Form form = new Form();
			form.Text = "TPU Controls Paint";
			form.ClientSize = new Size(320, 340);

			TpuHandler tpuHandler = new TpuHandler();
			tpuHandler.Bounds = new Rectangle(10, 10, 300, 200);
			TpuConveyorInfo tpuConveyorInfo = new TpuConveyorInfo();
			tpuConveyorInfo.Bounds = new Rectangle(10, 215, 300, 24);
			TpuJob tpuJob = new TpuJob();
			tpuJob.Location = new Point(10, 245);
			tpuJob.Text = "Job";
			form.Controls.AddRange(new Control[] { tpuHandler, tpuConveyorInfo, tpuJob });

			// join the controls to the controller
			tpuHandler.SetIOSystem(ioSystem, settings["Handler"] == "CompactCbsII");
			tpuConveyorInfo.PaintController = paintController;
			if (settings.ContainsKey("Program"))
			{
				string[] program = settings["Program"].Split(new char[] { ':' }, 2);
				tpuJob.Program = new DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint.Program(Int32.Parse(program[0]), program[1]);
			}
			if (settings.ContainsKey("Material"))
			{
				string[] material = settings["Material"].Split(new char[] { ':' }, 2);
				tpuJob.SetMaterial(Int32.Parse(material[0]), material[1]);
			}

			// only then set the signals and the language, so that the controls follow them
			foreach (KeyValuePair<string, double> signalValue in signalValues)
				ioSystem.GetSignal(signalValue.Key).Value = signalValue.Value;
			if (settings.ContainsKey("Language"))
				ResourceManager.Instance.Language = (Language) Enum.Parse(typeof(Language), settings["Language"]);

			Application.Run(form);
		}
	}
}
