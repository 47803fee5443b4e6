/*
 * Plain classes describing a second invoice layout: a DocumentInvoice made of a header, the two
 * parties, item lines and a tax summary. Apart from one XmlElement, nothing carries serialization
 * attributes. Under System.Xml.Serialization, element names therefore default to the property
 * names, with no namespace. Detail uses nullable decimals, so a missing amount reads as null
 * rather than 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CzytaczFaktur.WaproSchemat
{
    public class Aplication
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string FormatVersion { get; set; }
        public string OperatorName { get; set; }
    }

    public class InvoiceHeader
    {
        /// <summary>
        /// Aplication keeps the name as spelled, so the XML element must also be spelled Aplication
        /// to bind.
        /// </summary>
        public Aplication Aplication { get; set; }
        public string DocumentID { get; set; }
        public string PriceType { get; set; }
        public string Number { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime SalesDate { get; set; }
        public string Currency { get; set; }
        public DateTime PaymentDueDate { get; set; }
        /// <summary>
        /// PaymentTerms is an int, so text that is not a whole number cannot be parsed.
        /// </summary>
        public int PaymentTerms { get; set; }
        public string DocumentType { get; set; }
        public string DocumentFunctionCode { get; set; }
        public string PaymentName { get; set; }
    }

    public class Company
    {
        public string TaxID { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
    }

    public class Seller
    {
        public Company Company { get; set; }
    }

    public class Buyer
    {
        public string TaxID { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string CityName { get; set; }
        public string PostalCode { get; set; }
    }

    public class InvoiceParties
    {
        public Seller Seller { get; set; }
        public Buyer Buyer { get; set; }
    }

    public class Detail
    {
        public string LineNumber { get; set; }
        public string EAN { get; set; }
        public string SupplierItemCode { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Nullable so an absent Quantity stays null and is not confused with zero; the other
        /// decimal? members work the same way.
        /// </summary>
        public decimal? Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? PercentDiscount { get; set; }
        public decimal? UnitPriceAfterDiscount { get; set; }
        /// <summary>
        /// TaxRate is a string, so values that are not numbers are kept as text and never parsed.
        /// </summary>
        public string TaxRate { get; set; }
        public string TaxSymbol { get; set; }
        public string TaxCategoryCode { get; set; }
        public decimal? TaxAmount { get; set; }
        public decimal? NetAmount { get; set; }
    }

    public class Line
    {
        public Detail Detail { get; set; }
    }

    public class InvoiceLines
    {
        public List<Line> Line { get; set; } = new List<Line>();
    }

    public class TaxSummaryLine
    {
        public string TaxRate { get; set; }
        public string TaxSymbol { get; set; }
        public string TaxCategoryCode { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// TaxableAmount is text, unlike the decimal TaxAmount and GrossAmount, so callers must
        /// parse it themselves.
        /// </summary>
        public string TaxableAmount { get; set; }
        public decimal GrossAmount { get; set; }
    }

    public class TaxSummaryLines
    {
        /// <summary>
        /// One summary line for each tax rate.
        /// </summary>
        [XmlElement]
        public List<TaxSummaryLine> TaxSummaryLine { get; set; }
    }

    public class InvoiceSummary
    {
        public string TotalNetAmount { get; set; }
        public string TotalTaxAmount { get; set; }
        public string TotalGrossAmount { get; set; }
        public TaxSummaryLines TaxSummaryLines { get; set; }
    }

    public class DocumentInvoice
    {
        public InvoiceHeader InvoiceHeader { get; set; }
        public InvoiceParties InvoiceParties { get; set; }
        /// <summary>
        /// Without XmlElement, the serializer expects an &lt;InvoiceLines&gt; wrapper whose items
        /// are elements named after the type, &lt;Line&gt;. A newly constructed DocumentInvoice
        /// starts with an empty list, not null.
        /// </summary>
        public List<Line> InvoiceLines { get; set; } = new List<Line>();
        public InvoiceSummary InvoiceSummary { get; set; }
    }
}
