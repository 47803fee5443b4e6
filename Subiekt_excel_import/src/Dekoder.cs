/*
 * Builds a licence code from a tax number by taking characters, by position only, from one of two
 * fixed alphabets, and checks a given key against that code. dekoduj removes hyphens, picks the
 * alphabet from the Efirma value, and appends characters at positions worked out from chosen
 * digits. sprawdzKod compares the caller's key with that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Subiekt_excel_import
{
  public static class Dekoder
  {
    private static char[] schematMakro = "0XhjM53miF8Lz6IaAGkeDzkIwy30CpCUauqUVxjfpRDMhlEmMxJT1NrnQQml1EusneTcEYU29KpvVBftn7lCYgu2Myyyxd2mjP7ZcI1HdnCeU5xQcLgi2KtE2UqeCZWJIDYpddJ3qWUt0FzgmN4sX2".ToCharArray();

    private static char[] schematOptima = "ugFB4s7sgitnMgmOyeQw1qDFElZqKQ76M7R545tf5bdF9G1kDOqtBQzv8ELO6dyIjnS7ZClTLizj33ADF8M58ovieTQwJZdybJeVMFk1dAZKUkZ5rkPxuUaElyKgUUU8qcxeyMLe1K9cPWcLZaypuT".ToCharArray();

    /// <summary>
    /// Returns true only when klucz exactly matches, case included, the code dekoduj derives from
    /// the same nip and firmaXML.
    /// </summary>
    public static bool sprawdzKod(string nip, string klucz, Efirma firmaXML)
    {
      string zdekodowanyKlucz = dekoduj(nip, klucz, firmaXML);
      if (klucz.Equals(zdekodowanyKlucz))
        return true;
      else
        return false;
    }

    public static string dekoduj(string nip, string klucz, Efirma firmaXML)
    {
      List<char> znaki = new List<char>();

      nip = nip.Replace("-", string.Empty);
      char[] schemat = null;
      switch (firmaXML)
      {
        case Efirma.makroFinanse: schemat = schematMakro; break;
        case Efirma.optimaFinanse: schemat = schematOptima; break;
      }
      // The first pair reads digits 0, 1, 5, 7, 9 and 10, so input shorter than 11 characters or
      // with a non-digit there throws. Clear then also drops a first character already added, so
      // the pair goes in whole or not at all.
      try
      {
        int a = int.Parse(nip[3].ToString());
        int b = int.Parse(nip[2].ToString());
        int c = int.Parse(nip[1].ToString());
        znaki.Add(schemat[int.Parse(nip[5].ToString()) * 2 + int.Parse(nip[1].ToString()) * 4 + int.Parse(nip[9].ToString()) * 3]);
        znaki.Add(schemat[int.Parse(nip[0].ToString()) + int.Parse(nip[10].ToString()) + int.Parse(nip[7].ToString()) * 3]);
      }
      catch
      {
        znaki.Clear();
      }

      int x = 0;
      int y = 0;
      // Each pass adds two characters, 2*(length-2) in all when nothing throws; x and y do not
      // depend on i, only the modulus does. Example: nip[5]=1, nip[3]=2, nip[2]=3, nip[1]=4,
      // nip[7]=5 give x=13, y=11; at i=4 the positions are 4*(13%4)=4 and 11%4+3=6.
      for (int i = 2; i < nip.Length; i++)
      {
        try
        {
          x = int.Parse(nip[5].ToString()) * 3 + int.Parse(nip[3].ToString()) * 2 + int.Parse(nip[2].ToString()) * 2;
          y = int.Parse(nip[1].ToString()) + int.Parse(nip[7].ToString()) + int.Parse(nip[3].ToString());
          znaki.Add(schemat[i * (x % i)]);
          znaki.Add(schemat[y % i + (i - 1)]);
        }
        catch
        {
          // A failure here clears everything gathered so far, including the first pair, but later
          // passes still append.
          znaki.Clear();
        }
      }
      try
      {
        // The trailing character is added when digits 7 and 9 parse; a failure here is ignored and
        // leaves the rest intact.
        znaki.Add(schemat[int.Parse(nip[9].ToString()) + int.Parse(nip[7].ToString())]);
      }
      catch
      {}
      string kod = string.Join<char>(string.Empty, znaki);
      return kod;
    }
  }
}
