// Stand-in for the IRC5 paint robot controller, a device these machines lack:
// a paint program with its index and name.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Paint
{
	public class Program
	{
		private readonly int m_Index;
		private readonly string m_Name;

		public Program(int index, string name)
		{
			m_Index = index;
			m_Name = name;
		}

		public int Index
		{
			get { return m_Index; }
		}

		public override string ToString()
		{
			return m_Name;
		}
	}
}
