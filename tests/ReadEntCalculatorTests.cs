/*
 * Checks the entropy and read counts of a calculator built over one temporary FASTA file. Reads of
 * a fixed length are taken from both strands, and the second argument of CalcEntropy is 0.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace SeqReadEntropy.Tests
{
  public class ReadEntCalculatorTests
  {
    static ReadEntCalculator Calculator(string fasta)
    {
      return new ReadEntCalculator(new List<string> { ProgramTests.TempFasta(fasta) });
    }

    [Fact]
    public void ReadsHoldingNAreSkipped()
    {
      // ACGNACG: only ACG at 0 and 4; its reverse complement CGTNCGT: only CGT at 0 and 4.
      ReadEntCalculator calc = Calculator(">n\nACGNACG\n");
      Assert.Equal(Math.Log10(2), calc.CalcEntropy(3, 0), 12);
      Assert.Equal(4, calc.GetReadNum());
      Assert.Equal(2, calc.GetIDNum());
    }

    [Fact]
    public void ReadsCountedOverThousandTimesGiveTheRightEntropy()
    {
      // 1097 AAAA and 1097 TTTT.
      ReadEntCalculator calc = Calculator(">a\n" + new string('A', 1100) + "\n");
      Assert.Equal(Math.Log10(2), calc.CalcEntropy(4, 0), 12);
      Assert.Equal(2194, calc.GetReadNum());
      Assert.Equal(2, calc.GetIDNum());
      // The ideal entropy counts each of the 2194 reads as distinct, so it is log10 of the read
      // count.
      Assert.Equal(Math.Log10(2194), calc.IdealEntropy(4), 12);
    }
  }
}
