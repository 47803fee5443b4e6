namespace Subiekt_excel_import
{
  /// <summary>
  /// The key schemes Dekoder picks from.
  /// </summary>
  public enum Efirma
  {
    makroFinanse,
    optimaFinanse
  }
}
