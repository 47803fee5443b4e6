/*
 * Maps an invoice XML document onto plain classes that System.Xml.Serialization can fill, with
 * Invoice as the document element. Invoice holds DocumentInfo, Header, Lines and Summary. Header
 * nests the Seller, BillTo and ShipTo parties, and Summary nests VatInformation with its per-rate
 * VatDetails. Every element mapping names the same Invoice namespace URI, so an element with
 * another name or namespace is not bound to any property. DateTime and decimal properties are
 * parsed by the serializer, while string properties keep the element text as written.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CzytaczFaktur.AlsoSchemat.Xml2CSharp
{
    /// <summary>
    /// XmlRoot only takes effect when this type is serialized as the top-level object; as a child
    /// of Invoice, the element name and namespace come from the XmlElement on Invoice.DocumentInfo.
    /// </summary>
    [XmlRoot(ElementName = "DocumentInfo", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class DocumentInfo
    {
        [XmlElement(ElementName = "DocType", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string DocType { get; set; }
        [XmlElement(ElementName = "DocVersion", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string DocVersion { get; set; }
    }

    /// <summary>
    /// Seller party of the invoice, shaped like BillTo and ShipTo but with two extra fields,
    /// RecyclingId and WEEECODE. Tax ids and postal codes are strings, so leading zeros and
    /// separators survive unchanged.
    /// </summary>
    [XmlRoot(ElementName = "Seller", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class Seller
    {
        [XmlElement(ElementName = "Name", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Address", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Address { get; set; }
        [XmlElement(ElementName = "PostalCode", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string PostalCode { get; set; }
        [XmlElement(ElementName = "City", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string City { get; set; }
        [XmlElement(ElementName = "TaxId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string TaxId { get; set; }
        [XmlElement(ElementName = "RecyclingId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string RecyclingId { get; set; }
        [XmlElement(ElementName = "WEEECODE", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string WEEECODE { get; set; }
    }

    /// <summary>
    /// Party the invoice is billed to; a separate class with the same name, address and tax id
    /// fields as Seller, minus the two extra codes.
    /// </summary>
    [XmlRoot(ElementName = "BillTo", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class BillTo
    {
        [XmlElement(ElementName = "Name", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Address", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Address { get; set; }
        [XmlElement(ElementName = "PostalCode", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string PostalCode { get; set; }
        [XmlElement(ElementName = "City", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string City { get; set; }
        [XmlElement(ElementName = "TaxId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string TaxId { get; set; }
    }

    /// <summary>
    /// Delivery party; the only one of the three parties that carries a DeliveryPointId.
    /// </summary>
    [XmlRoot(ElementName = "ShipTo", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class ShipTo
    {
        [XmlElement(ElementName = "DeliveryPointId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string DeliveryPointId { get; set; }
        [XmlElement(ElementName = "Name", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Address", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Address { get; set; }
        [XmlElement(ElementName = "PostalCode", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string PostalCode { get; set; }
        [XmlElement(ElementName = "City", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string City { get; set; }
        [XmlElement(ElementName = "TaxId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string TaxId { get; set; }
    }

    /// <summary>
    /// Document-level data of one invoice: identifiers, dates, payment details, currency and the
    /// three parties. Each nested party stays null when its element is absent from the XML.
    /// </summary>
    [XmlRoot(ElementName = "Header", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class Header
    {
        [XmlElement(ElementName = "DocName", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string DocName { get; set; }
        [XmlElement(ElementName = "InvoiceId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string InvoiceId { get; set; }
        [XmlElement(ElementName = "ClientId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string ClientId { get; set; }
        /// <summary>
        /// The serializer expects xs:dateTime text here. A missing element leaves
        /// DateTime.MinValue, and unparsable text makes deserialization fail with an
        /// InvalidOperationException. The same holds for SaleDate and DueDate.
        /// </summary>
        [XmlElement(ElementName = "InvoiceDate", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public DateTime InvoiceDate { get; set; }
        [XmlElement(ElementName = "SaleDate", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public DateTime SaleDate { get; set; }
        [XmlElement(ElementName = "SystemId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string SystemId { get; set; }
        [XmlElement(ElementName = "OrderId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string OrderId { get; set; }
        [XmlElement(ElementName = "ClientOrderId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string ClientOrderId { get; set; }
        [XmlElement(ElementName = "DueDate", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public DateTime DueDate { get; set; }
        /// <summary>
        /// Kept as a string so the account number's digits, spaces and any leading zeros arrive
        /// exactly as sent; nothing here validates the format.
        /// </summary>
        [XmlElement(ElementName = "BankAccountNumberToPay", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string BankAccountNumberToPay { get; set; }
        [XmlElement(ElementName = "BankName", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string BankName { get; set; }
        [XmlElement(ElementName = "SWIFT", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string SWIFT { get; set; }
        [XmlElement(ElementName = "DocumentType", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string DocumentType { get; set; }
        [XmlElement(ElementName = "EndUserInvoiceId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string EndUserInvoiceId { get; set; }
        /// <summary>
        /// Currency is a plain code string; amounts elsewhere in the document are not tied to it by
        /// this class.
        /// </summary>
        [XmlElement(ElementName = "Currency", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Currency { get; set; }
        [XmlElement(ElementName = "ElectronicFlag", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string ElectronicFlag { get; set; }
        [XmlElement(ElementName = "DeliveryTerm", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string DeliveryTerm { get; set; }
        [XmlElement(ElementName = "PaymentMethod", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string PaymentMethod { get; set; }
        [XmlElement(ElementName = "Seller", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public Seller Seller { get; set; }
        [XmlElement(ElementName = "BillTo", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public BillTo BillTo { get; set; }
        [XmlElement(ElementName = "ShipTo", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public ShipTo ShipTo { get; set; }
        [XmlElement(ElementName = "Notices", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Notices { get; set; }
    }

    /// <summary>
    /// One invoice item. Quantities, prices and VAT amounts are decimals, so they are parsed
    /// exactly, without binary floating-point rounding.
    /// </summary>
    [XmlRoot(ElementName = "Line", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class Line
    {
        [XmlElement(ElementName = "ProductId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string ProductId { get; set; }
        [XmlElement(ElementName = "PartNumber", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string PartNumber { get; set; }
        [XmlElement(ElementName = "ProductName", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string ProductName { get; set; }
        [XmlElement(ElementName = "ProductType", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string ProductType { get; set; }
        /// <summary>
        /// A missing Qty element leaves 0, which cannot be told apart from an explicit zero
        /// quantity; the same goes for every decimal in this file.
        /// </summary>
        [XmlElement(ElementName = "Qty", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal Qty { get; set; }
        [XmlElement(ElementName = "Price", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal Price { get; set; }
        /// <summary>
        /// Value, VatValue and ValueWithVat are taken as given and never recomputed, so nothing
        /// checks that Value equals Qty times Price (for example 3 × 12.50 = 37.50).
        /// </summary>
        [XmlElement(ElementName = "Value", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal Value { get; set; }
        /// <summary>
        /// VatRate is a number. An item taxed at 23 percent therefore holds 23 or 0.23 depending on
        /// the sender, since no scaling happens here.
        /// </summary>
        [XmlElement(ElementName = "VatRate", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal VatRate { get; set; }
        [XmlElement(ElementName = "VatValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal VatValue { get; set; }
        [XmlElement(ElementName = "ValueWithVat", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal ValueWithVat { get; set; }
        /// <summary>
        /// OrderLineNumber and ParentOrderLineNumber are strings that let a line point at another
        /// line of the order; the link is not resolved by these classes.
        /// </summary>
        [XmlElement(ElementName = "OrderLineNumber", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string OrderLineNumber { get; set; }
        [XmlElement(ElementName = "ParentOrderLineNumber", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string ParentOrderLineNumber { get; set; }
        [XmlElement(ElementName = "WarrantyInformation", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string WarrantyInformation { get; set; }
        [XmlElement(ElementName = "Notices", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string Notices { get; set; }
        /// <summary>
        /// VatCode is text, separate from the numeric VatRate; it can hold a category that a bare
        /// rate does not express.
        /// </summary>
        [XmlElement(ElementName = "VatCode", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string VatCode { get; set; }
    }

    /// <summary>
    /// Wrapper for the &lt;Lines&gt; element, whose repeated &lt;Line&gt; children become the Line
    /// list.
    /// </summary>
    [XmlRoot(ElementName = "Lines", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class Lines
    {
        /// <summary>
        /// XmlElement on a list tells the serializer to treat each &lt;Line&gt; directly under
        /// &lt;Lines&gt; as one item, with no extra wrapping element; the items keep document
        /// order.
        /// </summary>
        [XmlElement(ElementName = "Line", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public List<Line> Line { get; set; }
    }

    /// <summary>
    /// Per-rate totals. NetValue plus VatValue should give GrossValue, for example 100.00 + 23.00 =
    /// 123.00, but no code here enforces it.
    /// </summary>
    [XmlRoot(ElementName = "VatDetails", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class VatDetails
    {
        [XmlElement(ElementName = "VatRate", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal VatRate { get; set; }
        [XmlElement(ElementName = "NetValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal NetValue { get; set; }
        [XmlElement(ElementName = "VatValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal VatValue { get; set; }
        [XmlElement(ElementName = "GrossValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal GrossValue { get; set; }
    }

    /// <summary>
    /// VAT breakdown inside Summary, with the base currency and the exchange rate applied to it.
    /// </summary>
    [XmlRoot(ElementName = "VatInformation", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class VatInformation
    {
        [XmlElement(ElementName = "BaseCurrencyId", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public string BaseCurrencyId { get; set; }
        /// <summary>
        /// ExchangeRate is a decimal, so a missing element yields 0 rather than 1; callers
        /// converting amounts must treat 0 as absent.
        /// </summary>
        [XmlElement(ElementName = "ExchangeRate", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal ExchangeRate { get; set; }
        /// <summary>
        /// One VatDetails block for each VAT rate on the invoice.
        /// </summary>
        [XmlElement(ElementName = "VatDetails", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public List<VatDetails> VatDetails { get; set; }
    }

    /// <summary>
    /// Document totals as sent by the issuer; none of them is derived from the Lines collection.
    /// </summary>
    [XmlRoot(ElementName = "Summary", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class Summary
    {
        [XmlElement(ElementName = "TotalNetValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal TotalNetValue { get; set; }
        [XmlElement(ElementName = "TotalChargesValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal TotalChargesValue { get; set; }
        [XmlElement(ElementName = "TotalVatValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal TotalVatValue { get; set; }
        /// <summary>
        /// RoundValue holds the rounding adjustment that the issuer reports between the summed
        /// values and the final total.
        /// </summary>
        [XmlElement(ElementName = "RoundValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal RoundValue { get; set; }
        [XmlElement(ElementName = "TotalInvoiceValue", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal TotalInvoiceValue { get; set; }
        [XmlElement(ElementName = "ToPay", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public decimal ToPay { get; set; }
        [XmlElement(ElementName = "VatInformation", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public VatInformation VatInformation { get; set; }
    }

    /// <summary>
    /// XmlRoot here is what the serializer matches against the document element when it is built
    /// for Invoice; a root element with another name or namespace is rejected.
    /// </summary>
    [XmlRoot(ElementName = "Invoice", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
    public class Invoice
    {
        [XmlElement(ElementName = "DocumentInfo", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public DocumentInfo DocumentInfo { get; set; }
        [XmlElement(ElementName = "Header", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public Header Header { get; set; }
        [XmlElement(ElementName = "Lines", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public Lines Lines { get; set; }
        [XmlElement(ElementName = "Summary", Namespace = "http://gateway.systemb2b.com/schemas/Invoice")]
        public Summary Summary { get; set; }
        /// <summary>
        /// These three properties map namespace-declaration and schemaLocation attributes of the
        /// root element as plain strings; they do not change how child elements are matched.
        /// </summary>
        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }
        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }
        [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }
    }
}
