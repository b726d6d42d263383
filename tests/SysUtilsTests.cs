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
  }
}
