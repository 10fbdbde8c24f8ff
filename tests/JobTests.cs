/*
 * Checks the program and material lines a job control shows, read through a subclass exposing its
 * protected fields.
 */
using DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Paint;
using Xunit;

namespace Tests
{
	public class JobTests
	{
		class ShownJob : TpuJob
		{
			public string ProgramLine { get { return m_strProgram; } }
			public string MaterialLine { get { return m_strMaterial; } }
		}

		[Fact]
		public void JobShowsTheIndexOfProgramsUpTo10000AndOfMaterialsAbove0()
		{
			ShownJob job = new ShownJob();

			job.Program = new Program(12, "Door");
			Assert.Equal("12 Door", job.ProgramLine);
			// Above 10000 the index is dropped; index 0 clears the whole line.
			job.Program = new Program(10001, "Rinse");
			Assert.Equal("Rinse", job.ProgramLine);
			job.Program = new Program(0, "None");
			Assert.Equal("", job.ProgramLine);

			job.SetMaterial(3, "Red");
			Assert.Equal("3 Red", job.MaterialLine);
			// Material 0 shows only its name.
			job.SetMaterial(0, "Blue");
			Assert.Equal("Blue", job.MaterialLine);
		}
	}
}
