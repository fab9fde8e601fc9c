/*
 * Rewrites a text file, given three arguments (old text, new text, file path), by replacing every
 * occurrence of the old text and writing the result back.
 */
using System;
using System.IO;

namespace ReWriter
{
	//	替换字符串
	class Program
	{
		static void Main(string[] args)
		{
			#region        读取参数
			// Counts every argument, not just the first three, so a fourth argument makes i equal
			// 4 and the run returns silently at the count check.
			int i = 0;
			string oldstr = "";
			string newstr = "";
			string filename = "";
			foreach (string s in args)
			{
				i++;
				switch (i)
				{
					case 1:           //parameter 1
					{
						oldstr = s;
						break;
					}
					case 2:          //parameter 2
					{
						newstr = s;
						break;
					}
					case 3:          //parameter 3
					{
						filename = s;
						break;
					}
				}
			}
			#endregion

			#region   参数判断
			if (i == 0)
			{
				System.Console.WriteLine("Don't execute this file!");
				Console.ReadKey();
				return;
			}

			if (i != 3 )
			{
				return;
			}
			if (oldstr == newstr)
			{
				Console.WriteLine(filename + " file, but old_str=new_str="+newstr);
				return;
			}

			if (newstr.EndsWith("\""))      //如果以“ 结尾则去掉
			{
				newstr = newstr.Substring(0, newstr.Length - 1);
			}
			#endregion

			#region   替换文件中的内容处理

			string filetext = string.Empty;
			try
			{
					Console.WriteLine("in " + filename + " replace " + oldstr + " with " + newstr);
					using (StreamReader sr = File.OpenText(filename))      //open file for read
					{
						filetext = sr.ReadToEnd();
					}
					// Replace is case-sensitive; an empty oldstr makes it throw, which the catch
					// below reports.
					filetext=filetext.Replace(oldstr, newstr);            //replace old_str with new_str
					// The reader is already closed, so this writer can truncate and overwrite the
					// same file.
					using (StreamWriter sw = new StreamWriter(filename))
					{
						sw.Write(filetext);                  //write replace result to file
					}
					Console.WriteLine("Success!");

			}
			catch (Exception e)
			{
				Console.WriteLine("Error!" + e.Message);
			}

			#endregion



		}
	}
}
