namespace CzytaczFaktur
{
    /// <summary>
    /// The supplier file formats CzytaczFakturCore can read.
    /// </summary>
    public enum Efirma
    {
        Nieokreslony,
        Comarch_Optima,
        ABC_Data,
        XLS,
        Qbiko,
        DK210,
        PromoNotesDedyk,
        Csv,
        PromoNotes,
        PromoNotesExcel,
        Also
    }
}
