using System.Collections.Generic;
using Xunit;

namespace SeqReadEntropy.Tests
{
  public class FastaSeqReaderTests
  {
    [Fact]
    public void RecordsJoinUpperCaseAndEndAtBlankLineOrEmptyRecord()
    {
      FastaSeqReader reader = new FastaSeqReader(ProgramTests.TempFasta(">a\nac\ngT\n\nTTT\n>b\n>c\nGG\n"));
      List<Sequence> all = reader.GetAllSequence();
      reader.Close();
      // The blank line ends ">a" and becomes the next caption; ">b" has no bases, so ">c" is
      // never reached.
      Assert.Equal(2, all.Count);
      Assert.Equal(">a", all[0].caption);
      Assert.Equal("ACGT", all[0].bases);
      Assert.Equal("", all[1].caption);
      Assert.Equal("TTT", all[1].bases);
    }
  }
}
