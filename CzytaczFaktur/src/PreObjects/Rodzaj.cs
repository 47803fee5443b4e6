/*
 * The kind of each PreTowar; a Komplet also lists its components.
 */
namespace PreObjects
{
    public enum Rodzaj
    {
        Product,
        Komplet,
        Usluga,
        Oplata
    }
}
