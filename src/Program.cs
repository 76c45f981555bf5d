/*
 * Takes a FASTA file name or '*' pattern, a read length (default 36) and an optional
 * Entropy_exact_range, then prints the distinct and total read counts, the measured read entropy,
 * the ideal entropy for that many reads and the percent shortfall. Without a third argument it
 * first reads every file to size the clustering from the total read volume, then hands the file
 * list to ReadEntCalculator, which rereads the files itself.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SeqReadEntropy
{
  // 读取序列数据并计算其读取熵
  class Program
  {
    static void Main(string[] args)
    {
      string filename = "xxx.fa";
      int readLen = 36;  //读序列的长度
      int Entropy_exact_range = -1;

      if (args.Length < 1)
      {
        Console.WriteLine("No input sequence. " +
                          "Ex: SeqReadEntropy sequence.fasta 36");

        return;
      }

      filename = args[0];
      if (args.Length >= 2)
      {
        readLen = int.Parse(args[1]);
      }
      if (args.Length >= 3)
      {
        Entropy_exact_range = int.Parse(args[2]);
      }

      List<string> files = new List<string>();
      // A '*' in the name makes it a search pattern over the current directory; otherwise the name
      // is used as a single file.
      int pat = filename.IndexOf('*');
      if (pat >= 0)
        files = FindFilesInDir(filename);
      else
        files.Add(filename);

      if (Entropy_exact_range == -1)//利用所有序列的总长度估算要用的range的大小
      {
        List<string> listBases = new List<string>();
        foreach (string f in files)
        {
          FastaSeqReader reader = new FastaSeqReader(f);
          List<Sequence> allSeq = reader.GetAllSequence();
          foreach (Sequence seq in allSeq)
          {
            listBases.Add(seq.bases);
          }
          reader.Close();
        }
        long totalLen = 0;
        foreach (string sq in listBases)
        {
          // Each base is counted once per read length and twice for both strands, so 1,000 bases
          // at length 36 add 72,000.
          totalLen += (long)sq.Length * readLen * 2; // 序列长*读取长度*正反向
        }
        // Each higher tier becomes nClusterBases and splits reads into four times as many
        // clusters, e.g. 2 gives 16 passes over the files, trading rereading for smaller
        // dictionaries.
        if (totalLen < 1000000000)
          Entropy_exact_range = 0;  //只在单一range内进行精确计算
        else if (totalLen < 4000000000)
          Entropy_exact_range = 1;
        else if (totalLen < 16000000000)
          Entropy_exact_range = 2;
        else if (totalLen < 25600000000)
          Entropy_exact_range = 3;
        else if (totalLen < 51200000000)
          Entropy_exact_range = 4;
        else
          Entropy_exact_range = 5;
      }

      ReadEntCalculator reCalc = new ReadEntCalculator(files);

      double entropy = reCalc.CalcEntropy(readLen, Entropy_exact_range);
      double dEntMax = reCalc.IdealEntropy(readLen);    //最大的可能的读取熵
      // Percent shortfall of the measured entropy from the ideal; dEntMax is 0 when there are no
      // reads or one, and then there is no shortfall.
      double percent = dEntMax == 0 ? 0 : (dEntMax - entropy) / dEntMax * 100;
      long IDNum = reCalc.GetIDNum();     //不重复的读取序列个数
      long readNum = reCalc.GetReadNum();   //总的读取个数

      Console.WriteLine("Entropy ({0}/{1})of Length= {2} = {3} = {4} = {5}%",
                        IDNum, readNum, readLen,
                        entropy, dEntMax, percent);
    }

    /// <summary>
    /// Returns full paths of matching files in the current working directory, an empty list when
    /// none match.
    /// </summary>
    static List<string> FindFilesInDir(string searchPattern)
    {
      DirectoryInfo dirinfo = new DirectoryInfo(Directory.GetCurrentDirectory());
      FileInfo[] files = dirinfo.GetFiles(searchPattern);
      List<string> retv = new List<string>();
      foreach (FileInfo info in files)
      {
        retv.Add(info.FullName);
      }
      return retv;
    }
  }
}
