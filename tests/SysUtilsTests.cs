using System;
using System.IO;
using System.Linq;
using AisSysUtils;
using Xunit;

namespace AisTests
{
  public class SysUtilsTests
  {
    [Fact]
    public void SecretFileKeepsContractsUnreadableAndLoadsThemBack()
    {
      string file = Path.GetTempFileName();
      var saved = new[] { new dgIssoContract { dateStart = DateTime.Today, dateEnd = DateTime.Today, issoList = new[] { 4242 } } };
      new aisSecretFile().SaveFile(saved, file);
      Assert.DoesNotContain("4242", File.ReadAllText(file));
      var loaded = new aisSecretFile().LoadFile<dgIssoContract[]>(file);
      Assert.Equal(4242, loaded.Single().issoList.Single());
      Assert.Equal(DateTime.Today, loaded[0].dateEnd);
      File.Delete(file);
    }

    [Fact]
    public void LogWithFolderPartIsWrittenWhereGetFullLogReadsIt()
    {
      string folder = Path.Combine(Path.GetDirectoryName(AisLog.aisLogger.LogFileName), "logpart");
      Directory.CreateDirectory(folder);
      AisLog.aisLogger.Write(Path.Combine("logpart", "part.log"), "line in a log subfolder");
      var log = AisLog.aisLogger.GetFullLog(Path.Combine("logpart", "part.log"));
      Directory.Delete(folder, true);
      Assert.NotNull(log);
      Assert.Contains("line in a log subfolder", new StreamReader(log).ReadToEnd());
    }
  }
}
