using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace SeqReadEntropy.Tests
{
  // The jobs, run through the program's own entry point; kept in one class because the pattern
  // job changes the current directory.
  public class ProgramTests
  {
    // Reads of length 4 from both strands of s1 (ACGTACGTACGTNACGTT) and s2: ACGT 14 times,
    // CGTA and TACG 9, GTAC 8, eight reads once; 48 in all.
    const string Fasta = ">s1\nACGTACGTAC\nGTNACGTT\n>s2\nacgtacgtacgtaaaa\n";
    static readonly double Entropy =
      Math.Log10(48) - (14 * Math.Log10(14) + 2 * 9 * Math.Log10(9) + 8 * Math.Log10(8)) / 48;

    static string Run(params string[] args)
    {
      TextWriter saved = Console.Out;
      StringWriter output = new StringWriter();
      Console.SetOut(output);
      try
      {
        typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
      }
      finally
      {
        Console.SetOut(saved);
      }
      return output.ToString();
    }

    internal static string TempFasta(string text)
    {
      string path = Path.GetTempFileName();
      File.WriteAllText(path, text);
      return path;
    }

    // Checks the result line "Entropy (d/r)of Length= L = entropy = ideal = shortfall%".
    static void AssertResult(string output, string head, double entropy, double ideal)
    {
      string line = Array.Find(output.Split('\n'), l => l.StartsWith("Entropy"));
      string[] parts = line.TrimEnd('\r', '%').Split(" = ");
      Assert.Equal(head, parts[0]);
      Assert.Equal(entropy, double.Parse(parts[1], CultureInfo.CurrentCulture), 12);
      Assert.Equal(ideal, double.Parse(parts[2], CultureInfo.CurrentCulture), 12);
      Assert.Equal((ideal - entropy) / ideal * 100, double.Parse(parts[3], CultureInfo.CurrentCulture), 9);
    }

    [Fact]
    public void OneFileAtReadLength()
    {
      string output = Run(TempFasta(Fasta), "4");
      Assert.DoesNotContain("Clusters", output);
      AssertResult(output, "Entropy (12/48)of Length= 4", Entropy, Math.Log10(48));
    }

    [Fact]
    public void ExplicitRangeSplitsIntoPassesWithTheSameResult()
    {
      string output = Run(TempFasta(Fasta), "4", "2");
      Assert.Contains("16 Clusters:0 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 ", output);
      AssertResult(output, "Entropy (12/48)of Length= 4", Entropy, Math.Log10(48));
    }

    [Fact]
    public void RangeIsChosenFromInputSize()
    {
      // 5000 bases x 100000 x 2 strands reach 1,000,000,000: range 1; one base less stays at 0.
      string big = TempFasta(">big\n" + new string('A', 5000) + "\n");
      string output = Run(big, "100000");
      Assert.StartsWith("4 Clusters:0 1 2 3 ", output);
      Assert.Contains("Entropy (0/0)of Length= 100000 = 0 = 0 = 0%", output);
      // The size estimate closes its readers, so the file can be opened unshared again.
      new FileStream(big, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
      output = Run(TempFasta(">small\n" + new string('A', 4999) + "\n"), "100000");
      Assert.DoesNotContain("Clusters", output);
    }

    [Fact]
    public void PatternPoolsMatchingFilesOfCurrentDirectory()
    {
      string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(dir);
      string saved = Directory.GetCurrentDirectory();
      try
      {
        File.WriteAllText(Path.Combine(dir, "a.fa"), ">a\nAAAAA\n");
        File.WriteAllText(Path.Combine(dir, "b.fa"), ">b\nCCCCC\n");
        File.WriteAllText(Path.Combine(dir, "c.txt"), ">c\nACGTACGT\n");
        Directory.SetCurrentDirectory(dir);
        // AAAA, TTTT, CCCC and GGGG twice each.
        AssertResult(Run("*.fa", "4"), "Entropy (4/8)of Length= 4", Math.Log10(4), Math.Log10(8));
      }
      finally
      {
        Directory.SetCurrentDirectory(saved);
        Directory.Delete(dir, true);
      }
    }

    [Fact]
    public void NoArgumentPrintsUsage()
    {
      Assert.Equal("No input sequence. Ex: SeqReadEntropy sequence.fasta 36" + Environment.NewLine,
                   Run());
    }
  }
}
