using System;
using System.IO;

namespace Franck.Shared
{
    // The data folders of Dravinex's programs.
    public static class AppDataFolder
    {
        // The program's own folder: DravinexCodeLibrary\<name> under the Local Application Data folder.
        public static string Of(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DravinexCodeLibrary", name);
        }
    }
}
