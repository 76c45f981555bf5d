/*
 * Base-level helpers for reads: reverse complementing, turning leading bases into a cluster
 * number, and packing bases seven per char and back. Packing uses 2 bits per base from 0x1000 down
 * to 1, plus 1 so no char is zero; DecompactCodedString removes that 1 and reads the same bit
 * layout.
 */
using System;


/** 序列常用函数集*/
namespace SeqReadEntropy
{
  public static class SeqUtility
  {
    public static string ReverseComplement(string seq)
    {
      char[] bases = seq.ToCharArray();
      Array.Reverse(bases);
      for (int index = 0; index < bases.Length; ++index)
      {
        // Characters other than A, C, G, T and N are left unchanged, so lowercase bases are not
        // complemented.
        switch (bases[index])
        {
          case 'A':
            bases[index] = 'T';
            break;
          case 'C':
            bases[index] = 'G';
            break;
          case 'G':
            bases[index] = 'C';
            break;
          case 'T':
            bases[index] = 'A';
            break;
          case 'N':
            bases[index] = 'N';
            break;
        }
      }
      return new string(bases);
    }

    // 取序列头部nLen个碱基的编码int值
    // seq 输入序列
    // nLen 分析长度，<=13
    public static int HeadCode(string seq, int nLen)
    {
      int retv = 0;
      for (int i = 0; i < nLen; i++)
      {
        // Shifting before each base keeps the result below 4^nLen; e.g. "CT" gives (2 << 2) + 1 =
        // 9, and 'N' adds 0 like 'A'.
        retv <<= 2;
        char c = seq[i];
        switch (c)
        {
          case 'A':                        {  break; }
          case 'C':   { retv += 2;        break; }
          case 'G':   { retv += 3;        break; }
          case 'T':   { retv++;            break; }
          case 'N':   {                    break; }
        }
      }
      return retv;
    }

    /** 解压每个字符含7个碱基的压缩序列*/
    public static string DecompactCodedString(string seq, int nlen)
    {
      char[] outchars = new char[nlen];
      int oIndex = 0;
      for (int cIndex = 0; cIndex < seq.Length; ++cIndex)
      {
        // nlen must be the unpacked length, since the unused low bits of the last char would
        // otherwise decode as extra 'A' bases.
        int c = seq[cIndex] - 1;
        for (int part = 0x1000; part >= 1 && oIndex < nlen; ++oIndex)
        {
          /** 解压压缩的字符串*/
          int DNABits = c / part;
          switch (DNABits)
          {
            case 0: outchars[oIndex] = 'A'; break;
            case 1: outchars[oIndex] = 'C'; break;
            case 2: outchars[oIndex] = 'G'; break;
            case 3: outchars[oIndex] = 'T'; break;
          }
          c -= DNABits * part;
          part >>= 2;
        }
      }
      return new string(outchars);
    }

    /** 将序列每七个碱基压缩成一个字符*/
    public static string CompactCodedString(string seq)
    {
      return new string(CompactCharArray(seq));
    }

    public static char[] CompactCharArray(string seq)
    {
      // Rounds up, e.g. 10 bases give 2 chars, the second holding 3 bases in its top bits and
      // zeros below.
      char[] outchars = new char[(seq.Length + 6) / 7];
      int iIndex = 0;
      int oIndex = 0;
      while (oIndex < outchars.Length)
      {
        int outChar = 1;  //避免出现值为0的字符
        for (int part = 0x1000; part >= 1 && iIndex < seq.Length; ++iIndex)
        {
          switch (seq[iIndex])
          {
            case 'A':                                      break;
            case 'C':   {outChar += part;                 break;}
            case 'G':   {outChar += 2 * part;             break;}
            case 'T':   {outChar += 3 * part;             break;}
            case 'B':                                      break;
          }
          part >>= 2;
        }
        outchars[oIndex] = (char)outChar;
        ++oIndex;
      }
      return outchars;
    }

  }
}
