/*
 * Reads FASTA records one at a time by keeping the next header line buffered: the constructor
 * reads the first line, and each GetSequence call gathers uppercased base lines until the next '>'
 * line, a blank line or end of file. GetAllSequence collects records until one comes back null or
 * with no bases.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/** 序列数据读取类
 */
namespace SeqReadEntropy
{
  public class FastaSeqReader
  {
    private Stream stream;                      //文件流
    private StreamReader sr;                    //文件流

    private string nextCaption = null;        //下一个序列的说明行, 在以id序列对存在时使用, caption以'>'开始

    public FastaSeqReader(string filename)
    {
      stream = File.OpenRead(filename);
      sr = new StreamReader(stream, Encoding.ASCII);
      nextCaption = sr.ReadLine();
    }

    public Sequence GetSequence()
    {
      if (nextCaption == null)
        return null;
      StringBuilder sbuilder = new StringBuilder();
      Sequence seq = new Sequence();
      seq.caption = nextCaption;
      string line = sr.ReadLine();
      while (line != null && line.Length > 0 && line[0] != '>')
      {
        sbuilder.Append(line.ToUpper());
        line = sr.ReadLine();
      }
      // The line that ended the loop becomes the next caption; null at end of file makes the
      // following call return null.
      nextCaption = line;
      seq.bases = sbuilder.ToString();
      return seq;
    }

    public List<Sequence> GetAllSequence()
    {
      List<Sequence> retv = new List<Sequence>();
      for (Sequence seq = GetSequence(); seq != null && seq.bases.Length > 0; seq = GetSequence())
      {
        retv.Add(seq);
      }
      return retv;
    }

    public void Close()
    {
      sr.Close();
    }
  }

}
