/*
 *  Created on 30.05.2005 
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.GZip;
using De.Elranix.Core.Connect.Util;

namespace De.Elranix.Core.Connect.Transfer {
	/// <summary>HTTP-Hilfsklasse</summary>
    /// <revision $Rev$</revision>
	public class Http
	{
		/// <summary>
		/// Delimiter between the parts of the multipart body. The same string goes into the
		/// request's Content-Type header, so both must stay identical, and the value must not occur
		/// inside any part's data.
		/// </summary>
		private static string boundaryString = "----------------314159265358979323846";
		/// <summary>
		/// Each marker below is encoded once, when the type is initialised. The length sums in
		/// HttpPart.Length and HttpMethod.Length depend on these arrays keeping their current byte
		/// counts.
		/// </summary>
		private static byte[] boundary = Encoding.UTF8.GetBytes(boundaryString);
		private static byte[] disposition = Encoding.UTF8.GetBytes("Content-Disposition: form-data; name=");
		private static byte[] fileName = Encoding.UTF8.GetBytes("; filename=");
		private static byte[] contentType = Encoding.UTF8.GetBytes("Content-Type: ");
		private static byte[] charSet = Encoding.UTF8.GetBytes("; charset=");
		private static byte[] transferEncoding = Encoding.UTF8.GetBytes("Content-Transfer-Encoding: ");
		/// <summary>
		/// Two hyphens. They are written before the boundary to open each part, and both before and
		/// after it for the closing delimiter.
		/// </summary>
		private static byte[] extraBytes = Encoding.UTF8.GetBytes("--");
		/// <summary>
		/// Line break used between header lines, as the empty line that ends the headers, and after
		/// each part's data.
		/// </summary>
		private static byte[] crLf = Encoding.UTF8.GetBytes("\r\n");
		/// <summary>
		/// Wraps the part name and the file name in the Content-Disposition header.
		/// </summary>
		private static byte[] quote = Encoding.UTF8.GetBytes("\"");
		
		/// <returns>Grenzmarkierung im Zeichenketten-Format</returns>
		public static string BoundaryString 
		{
			get {
				return boundaryString;
			} 
		}
				
		/// <returns>Grenzmarkierung im Byte-Folgen-Format</returns>
		public static Byte[] Boundary {
			// Every property here returns the shared static array itself, not a copy, so a caller
			// that writes into it changes all later output.
			get {
				return boundary;
			} 
		}

		/// <returns>Inhaltswert im Byte-Folgen-Format</returns>
		public static Byte[] Disposition 
		{
			get {
				return disposition;
			}
		}

		/// <returns>Dateinamen im Byte-Folgen-Format</returns>
		public static Byte[] FileName 
		{
			get {
				return fileName;
			}
		}

		/// <returns>Content-Typ im Byte-Folgen-Format</returns>
		public static Byte[] ContentType
		{
			get {
				return contentType;
			}
		}
		
		/// <returns>Zeichensatz im Byte-Folgen-Format</returns>
		public static Byte[] CharSet 
		{
			get {
				return charSet;
			}
		}
		
		/// <returns>Kodierung im Byte-Folgen-Format</returns>
		public static Byte[] TransferEncoding 
		{
			get {
				return transferEncoding;
			}
		}

		/// <returns>Ausgabetrenner im Byte-Folgen-Format</returns>
		public static Byte[] ExtraBytes 
		{
			get {
				return extraBytes;
			}
		} 
		
		/// <returns>Zeilenumbruch im Byte-Folgen-Format</returns>
		public static Byte[] CrLf 
		{
			get {
				return crLf;
			}
		}

		/// <returns>Anführungszeichen im Byte-Folgen-Format</returns>
		public static Byte[] Quote 
		{
			get {
				return quote;
			}
		}
	}
	
	/// <summary>
	/// One part of a multipart/form-data body. Its fixed headers are built from UTF-8 encoded
	/// settings, and a subclass supplies the data through LengthOfData and SendData.
	/// </summary>
	public abstract class HttpPart {
		private byte[] name;
		private byte[] fileName;
		private byte[] contentType;
		private byte[] charSet;
		private byte[] transferEncoding;

		/// <summary>
		/// Must equal the exact byte count that SendData writes, because Length adds it to the
		/// header size.
		/// </summary>
		protected abstract long LengthOfData
        {
		    get;
        }
		
		/// <summary>
		/// Writes the raw part body between the empty line and the trailing line break that Send
		/// emits.
		/// </summary>
		protected abstract void SendData(Stream stream);

		/// <param name="name">Name</param>
		/// <param name="contentType">Content-Typ</param>
		/// <param name="charSet">Zeichensatz</param>
		/// <param name="transferEncoding">Kodierung</param>
		public HttpPart(String name, String contentType, String charSet, String transferEncoding) : 
			this(name, null, contentType, charSet, transferEncoding) 
        {
		}

		/// <param name="name">Name</param>
		/// <param name="fileName">Dateiname</param>
		/// <param name="contentType">Content-Typ</param>
		/// <param name="charSet">Zeichensatz</param>
		/// <param name="transferEncoding">Kodierung</param>
		public HttpPart(String name, String fileName, String contentType, String charSet, String transferEncoding) 
		{		
			// All four strings go through the contract check; only the file name is optional.
			Contract.CheckArgumentNullOrEmpty("Name", name);
			Contract.CheckArgumentNullOrEmpty("Content-Type", contentType);
			Contract.CheckArgumentNullOrEmpty("Zeichensatz", charSet);
			Contract.CheckArgumentNullOrEmpty("Transfer-Encoding", transferEncoding);
			
			// Strings are encoded once here, so the lengths summed later count UTF-8 bytes, not
			// characters; each umlaut in a name adds two bytes.
			this.name = Encoding.UTF8.GetBytes(name);
			// An empty file name is treated like null: the field stays null and the filename
			// attribute is left out of both Length and Send.
			if (fileName != null && fileName.Length > 0) 
            {
				this.fileName = Encoding.UTF8.GetBytes(fileName);
			}
			this.contentType = Encoding.UTF8.GetBytes(contentType);
			this.charSet = Encoding.UTF8.GetBytes(charSet);
			this.transferEncoding = Encoding.UTF8.GetBytes(transferEncoding);
		}

		/// <returns>Datenlaenge</returns>
		public long Length 
		{
			get {
				// Mirrors Send field by field and must keep doing so, because HttpMethod.Length
				// becomes the request's ContentLength. Example: a ParameterPart named "aktion"
				// with value "daten_senden" gives 2+B+2 for the boundary line, 37+1+6+1+2 for the
				// disposition line, 14+10+10+5+2 for the content type, 27+4+2 for the encoding, 2
				// for the empty line, 12 data bytes and 2 closing bytes. That is 141 plus the
				// boundary length B.
				long length = 
					Http.ExtraBytes.Length + Http.Boundary.Length + Http.CrLf.Length 
					+ Http.Disposition.Length + Http.Quote.Length + name.Length 
					+ Http.Quote.Length + Http.CrLf.Length 
					+ Http.ContentType.Length + contentType.Length + Http.CharSet.Length 
					+ charSet.Length 
					+ Http.CrLf.Length 
					+ Http.TransferEncoding.Length + transferEncoding.Length 
					+ Http.CrLf.Length
					+ Http.CrLf.Length 
					+ LengthOfData
					+ Http.CrLf.Length;
				// Adds the filename attribute: the marker, two quotes and the encoded file name.
				if (fileName != null) 
                {
					length += Http.FileName.Length + Http.Quote.Length + fileName.Length + Http.Quote.Length;
				}
				return length;
			}
		}

		/// <summary>Daten senden</summary>
		/// <param name="stream">Ausgabestrom</param>
		public void Send(Stream stream) 
		{
			// Writes, in this order: the boundary line, the Content-Disposition, Content-Type and
			// Content-Transfer-Encoding headers, an empty line, the data and a final line break.
			stream.Write(Http.ExtraBytes, 0, Http.ExtraBytes.Length);
			stream.Write(Http.Boundary, 0, Http.Boundary.Length);
			stream.Write(Http.CrLf, 0, Http.CrLf.Length);
			stream.Write(Http.Disposition, 0, Http.Disposition.Length);
			stream.Write(Http.Quote, 0, Http.Quote.Length);
			stream.Write(name, 0, name.Length);
			stream.Write(Http.Quote, 0, Http.Quote.Length);
			// The filename attribute goes on the same line as the name, before the line break.
			if (fileName != null) 
            {
				stream.Write(Http.FileName, 0, Http.FileName.Length);
				stream.Write(Http.Quote, 0, Http.Quote.Length);
				stream.Write(fileName, 0, fileName.Length);
				stream.Write(Http.Quote, 0, Http.Quote.Length);
			}
			stream.Write(Http.CrLf, 0, Http.CrLf.Length);
			stream.Write(Http.ContentType, 0, Http.ContentType.Length);
			stream.Write(contentType, 0, contentType.Length);
			stream.Write(Http.CharSet, 0, Http.CharSet.Length);
			stream.Write(charSet, 0, charSet.Length);
			stream.Write(Http.CrLf, 0, Http.CrLf.Length);
			stream.Write(Http.TransferEncoding, 0, Http.TransferEncoding.Length);
			stream.Write(transferEncoding, 0, transferEncoding.Length);
			stream.Write(Http.CrLf, 0, Http.CrLf.Length);
			// The second line break produces the empty line that ends the part headers.
			stream.Write(Http.CrLf, 0, Http.CrLf.Length);
			// The data follow directly and are not escaped, so the body is sent exactly as the
			// subclass provides it.
			SendData(stream);
			// Separates the data from the next boundary line or from the closing delimiter.
			stream.Write(Http.CrLf, 0, Http.CrLf.Length);
		}
	}

	/// <summary>Parameter versenden</summary>
    /// <revision $Rev$</revision>
	public class ParameterPart : HttpPart 
    {
		/// <summary>
		/// Stored with Encoding.ASCII, which writes one byte per character, so LengthOfData equals
		/// the character count of the value.
		/// </summary>
		private byte[] value;

		/// <summary>
		/// A plain-text form field with charset ASCII and 8bit transfer encoding. The value is
		/// checked after the base constructor has checked the name.
		/// </summary>
		public ParameterPart(String name, String value) : base(name, "text/plain", "ASCII", "8bit") 
		{
			Contract.CheckArgumentNullOrEmpty("Wert", value);
			this.value = Encoding.ASCII.GetBytes(value);
		}

        protected override long LengthOfData 
        {
		    get {
                return value.Length;
            }
		}

        protected override void SendData(Stream stream) 
        {
			stream.Write(value, 0, value.Length);
		}
	}

	/// <summary>Dateien versenden</summary>
    /// <revision $Rev$</revision>
	public class FilePart : HttpPart 
    {
		private byte[] data;

		/// <summary>
		/// Binary content sent as application/octet-stream, optionally compressed. Its
		/// Content-Transfer-Encoding header names the compression chosen.
		/// </summary>
		public FilePart(String name, String fileName, byte[] data, CompressionType compressionType) : 
			base(name, fileName, "application/octet-stream", "UTF-8", GetTransferEncoding(compressionType)) 
		{
			Contract.CheckArgumentNull("Daten", data);
			// Compression runs once in the constructor, so Length and SendData both see the final
			// compressed bytes.
			switch (compressionType)
			{
			    case CompressionType.Deflate:
                    using(MemoryStream compressedData = new MemoryStream()) 
                    {
                        using(DeflaterOutputStream stream = new DeflaterOutputStream(compressedData)) 
                        {
                            stream.Write(data, 0, data.Length);
                            // Finish writes the remaining compressed bytes, and for GZip the
                            // trailer, before ToArray reads the buffer; without it the stored data
                            // would be cut short.
                            stream.Finish();
                            this.data = compressedData.ToArray();
                        }
                    }
                    break;
			    case CompressionType.GZip:
                    using(MemoryStream compressedData = new MemoryStream()) 
                    {
                        using(GZipOutputStream stream = new GZipOutputStream(compressedData)) 
                        {
                            stream.Write(data, 0, data.Length);
                            stream.Finish();
                            this.data = compressedData.ToArray();
                        }
                    }
                    break;
                default:
                    // Without compression the caller's array is kept as it is, not copied, so
                    // changing it later changes what is sent.
                    this.data = data;
                    break;
			}
		}

        protected override long LengthOfData 
        {
            get {
                return data.Length;
            }
		}

        protected override void SendData(Stream stream) 
        {
			stream.Write(data, 0, data.Length);
		}
		
		/// <summary>
		/// Static because it is evaluated in the base constructor call, before the instance exists.
		/// Any value other than Deflate or GZip yields "binary".
		/// </summary>
		private static string GetTransferEncoding(CompressionType compressionType)
		{
		    string transferEncoding = null;
			switch (compressionType)
			{
			    case CompressionType.Deflate:
			        transferEncoding = "deflate";
                    break;
			    case CompressionType.GZip:
			        transferEncoding = "gzip";
                    break;
                default:
                    transferEncoding = "binary";
                    break;
			}
			return transferEncoding;
		}
	}
	
	/// <summary>HttpMethod</summary>
    /// <revision $Rev$</revision>
	public class HttpMethod 
    {
		/// <summary>
		/// Parts in insertion order; SendParts writes them in that same order.
		/// </summary>
		private System.Collections.ArrayList parts;

		public HttpMethod()
        {
            this.parts = new System.Collections.ArrayList();
		}

        /// <summary>Teil hinzufügen</summary>
        /// <param name="part">Objekt vom Typ HttpPart</param>
		public void AddPart(HttpPart part) 
        {
			parts.Add(part);
		}
		
		/// <returns>Liste der Teile als IteratorEnumeration</returns>
		public System.Collections.IEnumerator GetParts() 
        {
			return parts.GetEnumerator();
		}

        /// <returns>Summe der Datenlaenge aller Teile</returns>
		public long Length 
		{
			get {
				// Closing delimiter: two hyphens, the boundary, two hyphens and a line break. With
				// no parts the body is only this delimiter, 6 bytes plus the boundary length.
				long length = Http.ExtraBytes.Length + Http.Boundary.Length 
					+ Http.ExtraBytes.Length + Http.CrLf.Length;
				System.Collections.IEnumerator iterator = GetParts();
				while (iterator.MoveNext()) 
                {
					length += ((HttpPart)iterator.Current).Length;
				}
				return length;
			}
		}

        /// <summary>Daten senden</summary>
        /// <param name="stream">Ausgabestrom</param>
		public void SendParts(Stream stream) 
        {
			System.Collections.IEnumerator iterator = GetParts();
			while (iterator.MoveNext()) 
            {
				((HttpPart)iterator.Current).Send(stream);
			}
			// Closing delimiter after the last part, matching the extra term counted in Length.
			stream.Write(Http.ExtraBytes, 0, Http.ExtraBytes.Length);
			stream.Write(Http.Boundary, 0, Http.Boundary.Length);
			stream.Write(Http.ExtraBytes, 0, Http.ExtraBytes.Length);
			stream.Write(Http.CrLf, 0, Http.CrLf.Length);
		}
	}
}
