/*
 * Checks the sequence helpers: reverse complement, the two-bit code of leading bases, and packing
 * bases seven to a character and back.
 */
using Xunit;

namespace SeqReadEntropy.Tests
{
  public class SeqUtilityTests
  {
    [Fact]
    public void ReverseComplementKeepsN()
    {
      Assert.Equal("NCGT", SeqUtility.ReverseComplement("ACGN"));
      Assert.Equal("AGTT", SeqUtility.ReverseComplement("AACT"));
    }

    [Fact]
    public void HeadCodeEncodesLeadingBases()
    {
      // A 0, T 1, C 2, G 3, two bits each, first base highest.
      Assert.Equal(2 * 16 + 3 * 4 + 1, SeqUtility.HeadCode("ACGTA", 4));
      Assert.Equal(0, SeqUtility.HeadCode("ACGTA", 0));
    }

    [Theory]
    [InlineData("ACGTTGCAGTCATG")]
    [InlineData("TGCATGCAGTCATGCAT")]
    public void CompactedBasesDecompactBack(string bases)
    {
      string packed = SeqUtility.CompactCodedString(bases);
      // Seven bases go to a character, rounded up, so 14 bases give 2 characters and 17 give 3.
      Assert.Equal((bases.Length + 6) / 7, packed.Length);
      // The length is passed back because 17 bases leave the last character part filled.
      Assert.Equal(bases, SeqUtility.DecompactCodedString(packed, bases.Length));
    }
  }
}
