/*
 * Reads and writes the player profile as one value per line in a file under the user's application
 * data folder. Both methods must use the same field order: name, wins, losses, four direction
 * keys, bomb key and run mode.
 */
using System;
using System.IO;
using Ixdaren.War;

namespace Ixdaren.War
{
	class UserDataManagment
	{
		public static UserData LoadUserData()
		{
			UserData ud = null;
			string fileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			fileName = System.IO.Path.Combine(fileName, "Ixdaren.War.dat2");

			// If the file is absent the method returns null, so callers must handle a missing
			// profile.
			if (File.Exists(fileName))
			{
				try
				{
					// ud is created before parsing, so an exception partway through returns a
					// partly filled object instead of null.
					ud = new UserData();
					using (FileStream fs = new FileStream(fileName, FileMode.Open))
					{
						StreamReader sr=new StreamReader(fs);
						ud.m_userName = sr.ReadLine();
						// A missing line reads as null, and Convert.ToInt32 turns that into 0.
						ud.m_winCount = Convert.ToInt32(sr.ReadLine());
						ud.m_loseCount = Convert.ToInt32(sr.ReadLine());
						ud.m_upKey = Convert.ToInt32(sr.ReadLine());
						ud.m_downKey = Convert.ToInt32(sr.ReadLine());
						ud.m_leftKey = Convert.ToInt32(sr.ReadLine());
						ud.m_rightKey = Convert.ToInt32(sr.ReadLine());
						ud.m_bombKey = Convert.ToInt32(sr.ReadLine());
						ud.m_runMode = Convert.ToInt32(sr.ReadLine());
						sr.Close();
					}
				}
				catch
				{ }
			}
			return ud;
		}

		public static void SaveUserData(UserData userData)
		{
			string fileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			fileName = System.IO.Path.Combine(fileName, "Ixdaren.War.dat2");
			try
			{
				using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
				{
					StreamWriter sw=new StreamWriter(fs);
					sw.WriteLine(userData.m_userName);
					sw.WriteLine(userData.m_winCount);
					sw.WriteLine(userData.m_loseCount);
					sw.WriteLine(userData.m_upKey);
					sw.WriteLine(userData.m_downKey);
					sw.WriteLine(userData.m_leftKey);
					sw.WriteLine(userData.m_rightKey);
					sw.WriteLine(userData.m_bombKey);
					sw.WriteLine(userData.m_runMode);
					sw.Close();
				}
			}
			catch
			{ }
		}
	}
}
