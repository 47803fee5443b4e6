/*
 * Plain data holder with three settable string properties: Plik, Status and FullSciezka.
 */
namespace CzytaczFaktur
{
    public class DgvRow
    {
        public string Plik { get; set; }
        public string Status { get; set; }
        public string FullSciezka { get; set; }
    }
}
