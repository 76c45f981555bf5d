/*
 * Holds one FASTA record's header line and its uppercased bases.
 */
namespace SeqReadEntropy
{
  /** 序列类
   */
  public class Sequence
  {
    public string caption;                      //文本说明行
    public string bases;                        //具体序列碱基
  }
}
