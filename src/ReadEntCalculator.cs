/*
 * Computes the entropy, in base-10 units, of all fixed-length reads taken from both strands of the
 * sequences in a list of FASTA files. Reads are split into 4^nClusterBases clusters by the code of
 * their leading bases; each cluster gets its own dictionary from a fresh pass over the files, is
 * folded into a count histogram, then dropped. The read totals kept in fields are set by
 * CalcEntropy, so GetReadNum, GetIDNum and IdealEntropy reflect the last CalcEntropy call.
 */
using System;
using System.Collections.Generic;

namespace SeqReadEntropy
{
  /** 读取熵计算
   * 
   */
  class ReadEntCalculator
  {
    List<string> listFiles;
    private long nReadNum = 0;   //总的读取次数
    private long nIDNum = 0;     //不重复的读取串个数

    public ReadEntCalculator(List<string> files)
    {
      listFiles = files;
    }

    /** 按照固定读取长度nLen,将序列切割成碎片 
     *  对序列数据进行切割
     */
    private Dictionary<string, int> SliceReads(int nLen, int nCode, int nClusterBases)
    {
      Dictionary<string, int> dictRead = new Dictionary<string, int>();
      foreach (string f in listFiles)
      {
        FastaSeqReader reader = new FastaSeqReader(f);
        for (Sequence seq = reader.GetSequence(); seq != null && seq.bases.Length > 0; seq = reader.GetSequence())
        {
          SliceReadsPerSequence(dictRead, seq.bases, nLen, nCode, nClusterBases);//处理真实序列
        }
        reader.Close();
      }
      return dictRead;
    }

    /** 从头到尾按读取长度nLen切割序列及其反向互补序列
     */
    private void SliceReadsPerSequence(Dictionary<string, int> dictRead,
                                        string sequence, int nLen, int nCode, int nClusterBases)
    {
      for (int i = 0; i <= sequence.Length - nLen; ++i)
      {
        string next = sequence.Substring(i, nLen);
        int icut = next.LastIndexOf('N');

        // Moving i to the last 'N' plus the loop increment skips every window still holding it;
        // e.g. an 'N' at offset 5 of the window at 10 makes the next window start at 16.
        if (icut >= 0)//这个序列含N,此N之前的短序列都是不可读的,需要跳过
          i += icut;
        else//这条序列不含N,则它是可读的
        {
          int n = SeqUtility.HeadCode(next, nClusterBases);
          if (n != nCode)//只统计属于当前range的序列
            continue;
          // The leading bases are implied by the cluster, so only the rest is kept, packed seven
          // bases per char to shrink the keys.
          string key = next.Substring(nClusterBases);//剔除簇头序列
          string keyCoded = SeqUtility.CompactCodedString(key);
          if (!dictRead.ContainsKey(keyCoded))
          {
            dictRead.Add(keyCoded, 1);
          }
          else
          {
            dictRead[keyCoded] = dictRead[keyCoded] + 1;
          }
        }
      }

      // The reverse complement is sliced the same way so reads from both strands are counted.
      string seqReverse = SeqUtility.ReverseComplement(sequence);
      for (int i = 0; i <= seqReverse.Length - nLen; ++i)
      {
        string next = seqReverse.Substring(i, nLen);
        int icut = next.LastIndexOf('N');
        if (icut >= 0)
          i += icut; // 含N,跳过
        else
        {
          int n = SeqUtility.HeadCode(next, nClusterBases);
          if (n != nCode)
            continue;
          string key = next.Substring(nClusterBases);//剔除簇头序列
          string keyCoded = SeqUtility.CompactCodedString(key);
          if (!dictRead.ContainsKey(keyCoded))
          {
            dictRead.Add(keyCoded, 1);
          }
          else
          {
            dictRead[keyCoded] = dictRead[keyCoded] + 1;
          }
        }
      }
    }

    public long GetReadNum()
    {
      return nReadNum;
    }

    public long GetIDNum()
    {
      return nIDNum;
    }

    public double IdealEntropy(int nLen)
    {
      // With N reads all distinct each has p = 1/N, giving the maximum entropy log10 N; e.g. 1,000
      // reads give 3.
      if (nReadNum == 0) return 0;
      double p = 1.0 / nReadNum;
      return -Math.Log10(p);
    }

    public double dB(double h0, double hi)
    {
      return 10 * Math.Log10(h0 / hi);
    }

    /** 计算序列的读取熵
     * 先按照nlen的长度，把序列切割成碎片
     * 然后求每一个序列读取片段的熵
     */
    public double CalcEntropy(int nLen, int nClusterBases)
    {
      int ratio = 1;
      // ar[k] counts distinct reads seen exactly k times for k up to 1000; reads seen more often
      // go into bigSample one by one.
      long[] ar = new long[1001];
      // ratio is 4^nClusterBases; zero or a negative value leaves a single cluster.
      for (int i = 0; i < nClusterBases; ++i)
        ratio *= 4;

      List<int> bigSample = new List<int>();
      nReadNum = nIDNum = 0;

      if (ratio > 1) Console.Write("{0} Clusters:", ratio);
      for (int indexRange = 0; indexRange < ratio; ++indexRange)      
      {
        if (ratio > 1) Console.Write("{0} ", indexRange);
        Dictionary<string, int> dictRead = SliceReads(nLen, indexRange, nClusterBases);
        foreach (KeyValuePair<string, int> kvp in dictRead)// 区分大样本和小样本
        {
          int value = kvp.Value;
          if (value > 1000)
            bigSample.Add(value);
          else
            ar[value]++;
          nIDNum++;
          nReadNum += value;
        }
      }
      Console.WriteLine();
      if (nReadNum == 0)
      {
        return 0;
      }
      double Entropy = 0;

      //大样本
      double Pi;                                  //每一个序列的概率
      double Hi;                                  //按Pi计算的熵
      foreach (int i in bigSample)
      {
        Pi = i * 1.0 / nReadNum;
        Hi = -Math.Log10(Pi);
        Entropy += Pi * Hi;
      }

      //小样本
      for (int i = 1; i <= 1000; ++i)
      {
        if (ar[i] > 0)
        {
          Pi = i / (double)nReadNum;
          Hi = -Math.Log10(Pi);
          // Each distinct read seen i times adds (i/N)·log10(N/i), so ar[i] of them are added at
          // once; e.g. N = 4 with two reads seen twice gives 2·0.5·log10 2 ≈ 0.301.
          Entropy += Hi * ar[i] * Pi;
        }
      }
      return Entropy;
    }
  }
}
