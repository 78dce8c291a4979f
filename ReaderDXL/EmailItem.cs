using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace ReaderDXL
{
	/// <summary>
	/// Summary description for EmailItem.
	/// </summary>
	internal class EmailItem
	{
		public EmailItem()
		{
		}

		#region GenericMessageItem (base class)
		/// <summary>
		/// Inner class
		/// Base Item Email Attribute (MailBox)
		/// </summary>
		public abstract class GenericMessageItem
		{
			#region Enum
			/// <summary>
			/// These are the only values the "Importance Level" column can set, and any other
			/// number is ignored.
			/// </summary>
			internal enum ImportanceType
			{
				Low = 0,
				Normal = 1,
				High = 2
			}
			#endregion Enum

			#region Variables
			protected long m_msgID;
			protected DataTable m_msgAttachments;
			protected DataTable m_msgRecipients;

			protected string m_IPMClass;
			protected bool m_IsDeleted;
			#endregion Variables

			#region Public Properties

			public string IPMClass
			{
				get { return this.m_IPMClass; }
				set { m_IPMClass = value; }
			}
			/// <summary>
			/// Gets whether the item is deleted
			/// </summary>
			public bool IsDeleted
			{
				get { return this.m_IsDeleted; }
			}

			protected System.Collections.ArrayList m_Attachments;
			/// <summary>
			/// Gets the attachment collection
			/// </summary>
			public System.Collections.ArrayList Attachments
			{
				// This is null when the attachment table was null or empty.
				get { return this.m_Attachments; }
			}
			protected System.Collections.ArrayList m_Recipients;
			#endregion Public Properties

			#region Protected Methods

			/// <summary>
			/// read attachment data genericly
			/// </summary>
			/// <returns></returns>
			protected bool readAttachments(DataTable p_Attachments)
			{
				// A null or empty table returns false and leaves Attachments as it was.
				if (p_Attachments == null)
					return false;
				if (p_Attachments.Rows.Count == 0)
					return false;
				else
				{
					TORTEZA.SysMessagingItems.Attachment objAttachment;
					foreach (System.Data.DataRow objDataRow in p_Attachments.Rows)
					{
						objAttachment = new TORTEZA.SysMessagingItems.Attachment();

						// A missing column or a DBNull value leaves that attachment property
						// unset. The casts require byte[] for 3701 and string for 3707 and 3703;
						// any other type throws out of this method.
						if (objDataRow.Table.Columns.Contains("3701"))
							if (objDataRow["3701"] != System.DBNull.Value)
								objAttachment.AsArray = (byte[])objDataRow["3701"];

						if (objDataRow.Table.Columns.Contains("3707"))
							if (objDataRow["3707"] != System.DBNull.Value)
								objAttachment.FileName = (string)objDataRow["3707"];

						if (objDataRow.Table.Columns.Contains("3703"))
							if (objDataRow["3703"] != System.DBNull.Value)
								objAttachment.Extension = (string)objDataRow["3703"];

						// The list is created only once a row is seen, so for a null or empty
						// table Attachments stays null rather than empty. Rows are filtered below,
						// so Attachments can hold fewer entries than the table has rows.
						if (this.m_Attachments == null)
							this.m_Attachments = new System.Collections.ArrayList();
						// just append if it's an attachment we recognize
						if (objAttachment.AsArray != null || objAttachment.EmbeddedMessage != null)
							this.m_Attachments.Add(objAttachment);
					}
					return true;
				}
			}
			/// <summary>
			/// Read Recipient Data
			/// </summary>
			protected bool readRecipients(DataTable p_Recipients)
			{
				if (p_Recipients == null)
					return false;
				if (p_Recipients.Rows.Count == 0)
					return false;
				else
				{
					// Every call replaces the recipient list, and every row is added, even one
					// with none of the known columns, so Recipients has one entry per row. A null
					// or empty table returns false and keeps the previous list, which is null
					// after construction.
					this.m_Recipients = new ArrayList();

					TORTEZA.SysMessagingItems.DistListEntry MailRecipient;

					foreach (System.Data.DataRow objDataRow in p_Recipients.Rows)
					{
						MailRecipient = new TORTEZA.SysMessagingItems.DistListEntry();

						// Each column is optional and DBNull is skipped. Values that are present
						// must be strings, or the cast throws out of the method.
						if (objDataRow.Table.Columns.Contains("3001"))
							if (objDataRow["3001"] != System.DBNull.Value)
								MailRecipient.Name = (string)objDataRow["3001"];

						if (objDataRow.Table.Columns.Contains("5FFD"))
							if (objDataRow["5FFD"] != System.DBNull.Value)
								MailRecipient.flags = (string)objDataRow["5FFD"];

						if (objDataRow.Table.Columns.Contains("3002"))
							if (objDataRow["3002"] != System.DBNull.Value)
								MailRecipient.Type = (string)objDataRow["3002"];

						if (objDataRow.Table.Columns.Contains("3003"))
							if (objDataRow["3003"] != System.DBNull.Value)
								MailRecipient.EmailID = (string)objDataRow["3003"];

						if (objDataRow.Table.Columns.Contains("FFF"))
							if (objDataRow["FFF"] != System.DBNull.Value)
								MailRecipient.EntryID = (string)objDataRow["FFF"];


						this.m_Recipients.Add(MailRecipient);
					}
					return true;
				}
			}

			/// <summary>
			/// LzfuDecoderVersion2
			/// To decompress RTFBody Email property in DXL file
			/// </summary>
			/// <param name="p_InBufferArr"></param>
			/// <param name="p_StrValue">Decompressed Buffer in string</param>
			/// <returns>true for success, false for failure/debug</returns>
			internal static bool LzfuDecoderVersion2(byte[] p_InBufferArr, out string p_StrValue)
			{
				// p_StrValue is null on every path that returns false, so callers can test either
				// it or the return value.
				p_StrValue = null;
				bool result = false;
				try
				{
					const string HEADER_FOR_RTF = @"{\rtf1\ansi\mac\deff0\deftab720{\fonttbl;}" +
						@"{\f0\fnil \froman \fswiss \fmodern \fscript \fdecor MS Sans SerifSymbol" +
						@"ArialTimes New RomanCourier{\colortbl\red0\green0\blue0" + "\r\n" +
						@"\par \pard\plain\f0\fs20\b\i\u\tab\tx";
					// BinaryReader reads the four header fields as little-endian 32-bit integers,
					// 16 bytes in all, which is why the payload begins at offset 16. Input shorter
					// than 16 bytes throws on these reads, and the outer catch turns that into a
					// false result with a null string.
					MemoryStream inBufferIO = new MemoryStream(p_InBufferArr);
					BinaryReader inBufferBr = new BinaryReader(inBufferIO);

					int compSize = inBufferBr.ReadInt32();        /* The size of the compressed data */
					int rawSize = inBufferBr.ReadInt32();        /* The size of the uncompressed data */
					int compType = inBufferBr.ReadInt32();        /* Compression type*/
					int crc32 = inBufferBr.ReadInt32();           /* CRC */

					byte[] outBufferArr;
					// Only the two compression types tested here are handled. Any other value
					// leaves the result false and p_StrValue null.
					if (compType == 0x75465a4c)
					{
						/* Compressed RTF */
						// each reference takes two input bytes and yields at most 17 output bytes,
						// so the output can never exceed eight times the compressed payload
						if (rawSize < 0 || (long)rawSize > (long)(p_InBufferArr.Length - 16) * 8)
							return result;
						// The output is sized to rawSize up front and every write is gated on
						// outBufferIndex. Decoding therefore stops once rawSize bytes are produced
						// and ignores any remaining input. If the input runs out first, the
						// unwritten tail stays zero bytes and is decoded along with the rest.
						outBufferArr = new byte[rawSize];
						int outBufferIndex = 0;
						byte[] tmpbuf = new byte[4096];
						try
						{
							byte[] header = System.Text.Encoding.UTF8.GetBytes(HEADER_FOR_RTF);
							Array.Copy(header, 0, tmpbuf, 0, HEADER_FOR_RTF.Length);
						}
						catch (Exception e)
						{
							// ignore
						}
						// The dictionary is preloaded with the header text, and decoding starts
						// writing right after it, so early references can point into that text.
						// Every result that references it depends on this exact string, character
						// for character.
						int tmpbufI = HEADER_FOR_RTF.Length;
						int inBufferIdx = 16;
						// Each pass reads one flag byte and then up to eight tokens. The inner
						// loop does not check the input length again.
						while (inBufferIdx < p_InBufferArr.Length - 2 && outBufferIndex < outBufferArr.Length)
						{
							int flags = p_InBufferArr[inBufferIdx++] & 0xff;

							for (int i = 0; i < 8 && outBufferIndex < outBufferArr.Length; i++)
							{
								// Flag bits are taken least significant first. A set bit means the
								// next token is a two-byte reference and a clear bit means one
								// literal byte. For example, flags 0x05 give reference, literal,
								// reference, then five literals.
								bool isRef = (flags & 1) == 1;
								flags = flags >> 1;

								if (isRef)
								{
									// If the input ends in the middle of a reference, this read
									// runs past the array. The outer catch then makes the whole
									// call return false with a null string, and any bytes already
									// decoded are discarded.
									int b1 = p_InBufferArr[inBufferIdx++] & 0xff;
									int b2 = p_InBufferArr[inBufferIdx++] & 0xff;
									// A reference packs a 12-bit dictionary offset and a 4-bit
									// length into two bytes, and 2 is added to the length, so it
									// runs from 2 to 17. For b1 = 0x12 and b2 = 0x34 the offset is
									// 0x123 = 291 and the length is 4 + 2 = 6.
									int rOffset = (b1 << 4) | (b2 >> 4);
									int rLength = (b2 & 0xf) + 2;

									try
									{
										int rOffsetIdx = rOffset;
										for (int j = 0; j < rLength && outBufferIndex < outBufferArr.Length; j++)
										{
											outBufferArr[outBufferIndex++] = tmpbuf[rOffsetIdx];
											// Each copied byte is written back at the dictionary
											// write position before the next source byte is read.
											// A reference whose offset sits just behind the write
											// position therefore repeats bytes it has just
											// produced, and reordering these steps would change
											// such overlapping runs.
											tmpbuf[tmpbufI] = tmpbuf[rOffsetIdx];
											tmpbufI++;
											// Both dictionary indexes wrap modulo 4096, so tmpbuf
											// works as a ring and every offset from 0 to 4095
											// lands inside it.
											tmpbufI = tmpbufI % 4096;
											rOffsetIdx++;
											rOffsetIdx = rOffsetIdx % 4096;
										}
									}
									catch (Exception e)
									{
										// ignore
									}
								}
								else
								{
									// A literal goes both into the dictionary and into the output.
									// The input index advances only once, on the second use.
									tmpbuf[tmpbufI] = p_InBufferArr[inBufferIdx];
									tmpbufI++;
									tmpbufI %= 4096;
									outBufferArr[outBufferIndex++] = p_InBufferArr[inBufferIdx++];
								}
							}
						}

						// Only the decoded output is returned. The preloaded header text appears
						// in it only where a reference copies from it.
						p_StrValue = System.Text.Encoding.UTF8.GetString(outBufferArr);
						result = true;
					}
					else if (compType == 0x414c454d)
					{
						/* uncompressed RTF */
						outBufferArr = new byte[p_InBufferArr.Length - 16];
						// In this branch all bytes after the 16-byte header are taken as the text,
						// and the size fields are not consulted.
						Array.Copy(p_InBufferArr, 16, outBufferArr, 0, p_InBufferArr.Length - 16);
						p_StrValue = System.Text.Encoding.UTF8.GetString(outBufferArr);
						result = true;
					}
				}
				catch (Exception ex)
				{
					// ignore
				}
				return result;
			}
			#endregion Protected Methods
		}
		#endregion GenericMessageItem (base class)

		#region EmailItemE
		/// <summary>
		/// Inner class
		/// Email Attrubutes (MailBox Folder)
		/// </summary>
		public class EmailItemE : GenericMessageItem
		{
			#region Enum
			/// <summary>
			/// These are the only values the "Sensitivity" column can set, and any other number is
			/// ignored.
			/// </summary>
			internal enum SensitivityType
			{
				Normal = 0,
				Personal = 1,
				Private = 2,
				Confidential = 3
			}
			#endregion Enum

			#region Variables
			private int m__Reserved4;
			private int m__Reserved5;
			private bool m_AlternateRecipientAllowed;
			private bool m_AutoForwarded;
			private string m_BCC;
			private string m_BillingInformation;
			private string m_Body;
			private string m_BodyPrefix;
			private Int32 m_BodyFormat;
			private string m_Categories;
			private string m_CC;
			private string m_Companies;
			private string m_Contacts;
			private string m_ConversationIndex;
			private string m_ConversationTopic;
			private System.DateTime m_CreationTime;
			private System.DateTime m_DeferredDeliveryTime;
			private bool m_DeleteAfterSubmit;
			private bool m_DownloadPictures;
			private string m_EntryID;
			private System.DateTime m_ExpiryTime;
			private int m_Flags;
			private System.DateTime m_FlagDueBy;
			private int m_FlagIcon;
			private string m_FlagRequest;
			private int m_FlagStatus;
			private bool m_HidePaperClip;
			private string m_HTMLBody;
			private byte[] m_bytArrHtmlBody;
			private int m_Importance;
			private int m_InternetCodepage;
			private System.DateTime m_LastModificationTime;
			private string m_Mileage;
			private bool m_Modified;
			private bool m_NoAging;
			private bool m_OriginatorDeliveryReportRequested;
			private int m_OutlookInternalVersion;
			private string m_OutlookVersion;
			private string m_Parent;
			private bool m_Read;
			private bool m_ReadReceiptRequested;
			private string m_ReceivedByEntryID;
			private string m_ReceivedByName;
			private string m_ReceivedOnBehalfOfEntryID;
			private string m_ReceivedOnBehalfOfName;
			private System.DateTime m_ReceivedTime;
			private bool m_RecipientReassignmentProhibited;
			private bool m_ReminderOverrideDefault;
			private bool m_ReminderPlaySound;
			private bool m_ReminderSet;
			private string m_ReminderSoundFile;
			private System.DateTime m_ReminderTime;
			private string m_ReplyRecipientNames;
			private string m_RTFBody;
			private string m_SenderEmailAddress;
			private string m_SenderEmailType;
			private string m_SenderEntryID;
			private string m_SenderName;
			private int m_Sensitivity;
			private bool m_Sent;
			private System.DateTime m_SentOn;
			private string m_SentOnBehalfOfEmailAddress;
			private string m_SentOnBehalfOfEmailType;
			private string m_SentOnBehalfOfEntryID;
			private string m_SentOnBehalfOfName;
			private int m_Size;
			private string m_Subject;
			private string m_Submitted;
			private string m_To;
			private bool m_UnRead;
			private string m_VotingOptions;
			private string m_VotingResponse;

			private string m_InetAcctID;
			private string m_InetAcctName;
			private string m_RemoteEID;
			private string m_XMailer;
			private string m_NextSendAcct;
			private string m_PrimarySentAcct;

			private string m_TransportMessageHeader;
			private string m_InternetMessageID;
			private string m_ListUnsubscribe;

			#endregion Variables

			public int _Reserved4
			{
				get { return this.m__Reserved4; }
				set { m__Reserved4 = value; }
			}
			public int _Reserved5
			{
				get { return this.m__Reserved5; }
				set { m__Reserved5 = value; }
			}
			/// <summary>
			/// Gets/sets 
			/// Boolean - Whether to include yourself in a reply
			/// </summary>
			public bool AlternateRecipientAllowed
			{
				get { return this.m_AlternateRecipientAllowed; }
				set { m_AlternateRecipientAllowed = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether the item has been marked as automatically forwarded. Indicates
			/// whether rules processing caused this item to be forwarded.
			/// </summary>
			public bool AutoForwarded
			{
				get { return this.m_AutoForwarded; }
				set { m_AutoForwarded = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The display names for the blind carbon copy (BCC) recipients
			/// </summary>
			public string BCC
			{
				get { return this.m_BCC; }
				set { m_BCC = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The billing information associated with the Microsoft Outlook item. 
			/// </summary>
			public string BillingInformation
			{
				get { return this.m_BillingInformation; }
				set { m_BillingInformation = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The text of the Microsoft Outlook item. 
			/// </summary>
			public string Body
			{
				get { return this.m_Body; }
				set { m_Body = value; }
			}
			/// <summary>
			/// Gets/Sets 
			/// String - The reply prefix that should be added to subjectText when it is the
			/// message that is being replied to.
			/// </summary>
			public string BodyPrefix
			{
				get { return this.m_BodyPrefix; }
				set { m_BodyPrefix = value; }
			}
			/// <summary>
			/// Gets/Sets 
			/// Integer - Indicates the body format for the Microsoft Outlook item. 
			/// </summary>
			public int BodyFormat
			{
				get { return this.m_BodyFormat; }
				set { m_BodyFormat = value; }
			}
			/// <summary>
			/// Gets/Sets 
			/// String - The categories assigned to the Microsoft Outlook item. 
			/// </summary>
			public string Categories
			{
				get { return this.m_Categories; }
				set { m_Categories = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The display name for the carbon copy (CC) recipients. 
			/// </summary>
			public string CC
			{
				get { return this.m_CC; }
				set { m_CC = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// The companies associated with the Microsoft Outlook item. 
			/// </summary>
			public string Companies
			{
				get { return this.m_Companies; }
				set { m_Companies = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The contacts associated with the item.
			/// </summary>
			public string Contacts
			{
				get { return this.m_Contacts; }
				set { m_Contacts = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The conversation index for the Outlook item.
			/// </summary>
			public string ConversationIndex
			{
				get { return this.m_ConversationIndex; }
				set { m_ConversationIndex = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The subject of the conversation to which the Outlook item belongs. 
			/// </summary>
			public string ConversationTopic
			{
				get { return this.m_ConversationTopic; }
				set { m_ConversationTopic = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - The creation time for the item. The creation time is the local time when the
			/// item was created.
			/// </summary>
			public System.DateTime CreationTime
			{
				get { return this.m_CreationTime; }
				set { m_CreationTime = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - The time to defer delivery of an item. The DeferredDeliveryTime property
			/// combined with the DeferredDelivery property controls the delivery of a Microsoft
			/// Outlook Mail item. If the DeferredDelivery property is True and the
			/// DeferredDeliveryTime property is specified, the item does not get delivered until
			/// after the time specified by the DeferredDeliveryTime property. 
			/// </summary>
			public DateTime DeferredDeliveryTime
			{
				get { return this.m_DeferredDeliveryTime; }
				set { m_DeferredDeliveryTime = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether the item should be deleted after being submitted. This property is
			/// only valid when the item is delegated.
			/// </summary>
			public bool DeleteAfterSubmit
			{
				get { return this.m_DeleteAfterSubmit; }
				set { m_DeleteAfterSubmit = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether pictures should be downloaded automatically when viewing a
			/// Microsoft Outlook item in HTML format. 
			/// </summary>
			public bool DownloadPictures
			{
				get { return this.m_DownloadPictures; }
				set { m_DownloadPictures = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// EntryId - A unique opaque string object that identifies the item in the Entry ID
			/// </summary>
			public string EntryID
			{
				get { return this.m_EntryID; }
				set { m_EntryID = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - The expiration date for the item.
			/// </summary>
			public DateTime ExpiryTime
			{
				get { return this.m_ExpiryTime; }
				set { m_ExpiryTime = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - Indicates whether the Microsoft Outlook item is marked as unread. For a
			/// mail item - unread, sensitivity, and follow-up.
			/// </summary>
			public int Flags
			{
				get { return this.m_Flags; }
				set { m_Flags = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - Date by when an item is to be followed up.
			/// </summary>
			public DateTime FlagDueBy
			{
				get { return this.m_FlagDueBy; }
				set { m_FlagDueBy = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - The flag icon for the Microsoft Outlook item.
			/// </summary>
			public int FlagIcon
			{
				get { return this.m_FlagIcon; }
				set { m_FlagIcon = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - Custom flag for an item. Available languages are English, French,
			/// German, Portuguese, and Spanish.
			/// </summary>
			public string FlagRequest
			{
				get { return this.m_FlagRequest; }
				set { m_FlagRequest = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - Indicates the follow-up flag status.
			/// </summary>
			public int FlagStatus
			{
				get { return this.m_FlagStatus; }
				set { m_FlagStatus = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Visible or hidden
			/// Whether to hide the attachments in an item. Indicates whether a paperclip icon
			/// should appear beside an item in the Inbox when an item has an attachment. 
			/// </summary>
			public bool HidePaperClip
			{
				get { return this.m_HidePaperClip; }
				set { m_HidePaperClip = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The HTML body text of the Microsoft Outlook item. 
			/// </summary>
			public string HTMLBody
			{
				get { return this.m_HTMLBody; }
				set { m_HTMLBody = value; }
			}
			/// <summary>
			/// To keep additional info for HTML body of email... extra
			/// </summary>
			public byte[] ByteArrHtmlBody
			{
				get { return this.m_bytArrHtmlBody; }
				set { m_bytArrHtmlBody = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - The level of importance assigned to the item. 
			/// 0 = Low, 1 = Normal, 2 = High 
			/// </summary>
			public int Importance
			{
				get { return this.m_Importance; }
				set { m_Importance = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - The code page for the body text of an item. 
			/// </summary>
			public int InternetCodepage
			{
				get { return this.m_InternetCodepage; }
				set { m_InternetCodepage = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - The time the item was last modified in the Inbox or other folder. 
			/// </summary>
			public DateTime LastModificationTime
			{
				get { return this.m_LastModificationTime; }
				set { m_LastModificationTime = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Label that identifies the type of Outlook item the message belongs to
			/// </summary>
			public string MessageClass
			{
				// MessageClass and IPMClass read and write the same field.
				get { return this.m_IPMClass; }
				set { m_IPMClass = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The mileage associated with the Microsoft Outlook item. 
			/// </summary>
			public string Mileage
			{
				get { return this.m_Mileage; }
				set { m_Mileage = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether the item has been modified. 
			/// </summary>
			public bool Modified
			{
				get { return this.m_Modified; }
				set { m_Modified = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether the Microsoft Outlook item is exempt from aging. 
			/// If an item is marked to be exempt from aging:
			/// O All aging attributes are retained for the item. This is most useful for
			/// Notes that were copied from old Notes.
			/// O The item does not participate in AutoArchive. For example, if AutoArchive
			/// is set to run and an item has NoAging set to True, the item will not be
			/// archived. This can be useful when an item should not be archived, but should
			/// remain in its original folder. 
			/// </summary>
			public bool NoAging
			{
				get { return this.m_NoAging; }
				set { m_NoAging = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether a delivery report should be sent to the originator of the item. 
			/// </summary>
			public bool OriginatorDeliveryReportRequested
			{
				get { return this.m_OriginatorDeliveryReportRequested; }
				set { m_OriginatorDeliveryReportRequested = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - The version of Microsoft Outlook used during the last modification. 
			/// </summary>
			public int OutlookInternalVersion
			{
				get { return this.m_OutlookInternalVersion; }
				set { m_OutlookInternalVersion = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The Microsoft Outlook version used during the last modification. 
			/// </summary>
			public string OutlookVersion
			{
				get { return this.m_OutlookVersion; }
				set { m_OutlookVersion = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// The immediate container for an Microsoft Outlook item. 
			/// </summary>
			public string Parent
			{
				get { return this.m_Parent; }
				set { m_Parent = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether the item has been read. 
			/// </summary>
			public bool Read
			{
				get { return this.m_Read; }
				set { m_Read = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether to request a read receipt for the Microsoft Outlook item. 
			/// </summary>
			public bool ReadReceiptRequested
			{
				get { return this.m_ReadReceiptRequested; }
				set { m_ReadReceiptRequested = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The session-independent item identifier for the ReceivedBy or
			/// ReceivedByName property. 
			/// </summary>
			public string ReceivedByEntryID
			{
				get { return this.m_ReceivedByEntryID; }
				set { m_ReceivedByEntryID = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The name of the person that received the Microsoft Outlook item. 
			/// </summary>
			public string ReceivedByName
			{
				get { return this.m_ReceivedByName; }
				set { m_ReceivedByName = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The session-independent item identifier for the
			/// ReceivedOnBehalfOfName property.
			/// </summary>
			public string ReceivedOnBehalfOfEntryID
			{
				get { return this.m_ReceivedOnBehalfOfEntryID; }
				set { m_ReceivedOnBehalfOfEntryID = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The name of the person.
			/// </summary>
			public string ReceivedOnBehalfOfName
			{
				get { return this.m_ReceivedOnBehalfOfName; }
				set { m_ReceivedOnBehalfOfName = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - The time that an item has been received.
			/// </summary>
			public DateTime ReceivedTime
			{
				get { return this.m_ReceivedTime; }
				set { m_ReceivedTime = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether users can assign future responses to another
			/// recipient.
			/// True if a recipient for the Microsoft Outlook item must be picked from
			/// the Recipients collections always received in the responses to this Microsoft
			/// Outlook item.
			/// </summary>
			public bool RecipientReassignmentProhibited
			{
				get { return this.m_RecipientReassignmentProhibited; }
				set { m_RecipientReassignmentProhibited = value; }
			}
			#region Recipients (Collection)
			/// <summary>
			/// Gets/Sets
			/// All the recipients in ArrayList collection
			/// </summary>
			public System.Collections.ArrayList Recipients
			{
				// The setter replaces the list that readRecipients built from the recipient table.
				get { return this.m_Recipients; }
				set { m_Recipients = value; }
			}
			#endregion Recipients (Collection)
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether the reminder properties for an item override the default settings for the folder that contains the item. 
			/// The reminder specification for an item includes the creation of a reminder message in the Reminders folder. In addition, Outlook can optionally play a sound when the reminder time is reached. Properties that control these actions can apply to the item, the folder containing the item, or a model item. Settings for an item override settings for the parent folder, which can override those for the model.
			/// </summary>
			public bool ReminderOverrideDefault
			{
				get { return this.m_ReminderOverrideDefault; }
				set { m_ReminderOverrideDefault = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether Microsoft Outlook plays a sound when a reminder for the item is displayed. 
			/// The reminder specification for an item includes the creation of a reminder message in the Reminders folder. In addition, Outlook can optionally play a sound when the reminder time is reached. Properties that control these actions can apply to the item, the folder containing the item, or a model item. Settings for an item override settings for the parent folder, which can override those for the model.
			/// </summary>
			public bool ReminderPlaySound
			{
				get { return this.m_ReminderPlaySound; }
				set { m_ReminderPlaySound = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether a reminder is shown in the Reminders folder. 
			/// </summary>
			public bool ReminderSet
			{
				get { return this.m_ReminderSet; }
				set { m_ReminderSet = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The name of the sound the reminder plays when the reminder time is reached. 
			/// The ReminderPlaySound property specifies whether Microsoft Outlook plays sound when the reminder message is displayed. By default, sound is associated with reminders for several types of Outlook items, including the new mail arrival reminder and several Calendar, Contact, and Task reminders. Set ReminderSoundFile to the name of the sound you want to associate with the reminder. Outlook first searches the path attached to the ReminderSoundFile property, then the main Outlook folder, then the \SOUNDS directory in the main Outlook folder. If Outlook cannot find the specified sound file after searching those locations, it plays the standard Windows AppointmentAlarm sound instead. 
			/// </summary>
			public string ReminderSoundFile
			{
				get { return this.m_ReminderSoundFile; }
				set { m_ReminderSoundFile = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - The time according to the user's clock that a reminder for an item is displayed in the Reminder dialog. 
			/// Set the ReminderTime property to the time you want the reminder message to appear. Set the ReminderSet property to True to have the reminder feature place the reminder message in the Outlook Reminders folder.
			///The user's clock or reminder options can override the specified time. For example, if you select a reminder time one hour in the future, but the user's clock is fast relative to other users, the user sees that the reminder time is one hour past. Also, if the reminder time occurs while the option to disable reminders for past events is selected, the user does not see the reminder message.
			/// </summary>
			public DateTime ReminderTime
			{
				get { return this.m_ReminderTime; }
				set { m_ReminderTime = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The names of recipients who will be sent copies of replies to the Outlook item. 
			/// </summary>
			public string ReplyRecipientNames
			{
				get { return this.m_ReplyRecipientNames; }
				set { m_ReplyRecipientNames = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The RTF body text of the Microsoft Outlook item,
			/// decompressed from the compressed RTF property.
			/// </summary>
			public string RTFBody
			{
				get { return this.m_RTFBody; }
				set { m_RTFBody = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The email address for the sender of the Outlook item. 
			/// </summary>
			public string SenderEmailAddress
			{
				get { return this.m_SenderEmailAddress; }
				set { m_SenderEmailAddress = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The application or network transport for the address stored in the SenderEmailAddress property. 
			/// </summary>
			public string SenderEmailType
			{
				get { return this.m_SenderEmailType; }
				set { m_SenderEmailType = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The session independent item identifier for the Sender or SenderName properties. 
			/// </summary>
			public string SenderEntryID
			{
				get { return this.m_SenderEntryID; }
				set { m_SenderEntryID = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The name of the sender of the Microsoft Outlook item. 
			/// </summary>
			public string SenderName
			{
				get { return this.m_SenderName; }
				set { m_SenderName = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - The sensitivity of a Microsoft Outlook item. 
			/// Indicates the specified sensitivity of the item. A private Outlook item 
			/// is displayed with a lock icon in the items list.
			/// </summary>
			public int Sensitivity
			{
				get { return this.m_Sensitivity; }
				set { m_Sensitivity = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether an Outlook item has been sent. 
			/// </summary>
			public bool Sent
			{
				get { return this.m_Sent; }
				set { m_Sent = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Date - The time an Outlook item was sent. 
			/// </summary>
			public DateTime SentOn
			{
				get { return this.m_SentOn; }
				set { m_SentOn = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The email address of the on-behalf-of originator of the item. 
			/// </summary>
			public string SentOnBehalfOfEmailAddress
			{
				get { return this.m_SentOnBehalfOfEmailAddress; }
				set { m_SentOnBehalfOfEmailAddress = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The application or network transport for the email address stored in the SentOnBehalfOf email address property. 
			/// </summary>
			public string SentOnBehalfOfEmailType
			{
				get { return this.m_SentOnBehalfOfEmailType; }
				set { m_SentOnBehalfOfEmailType = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The entry ID of the on-behalf-of originator of the item. 
			/// </summary>
			public string SentOnBehalfOfEntryID
			{
				get { return this.m_SentOnBehalfOfEntryID; }
				set { m_SentOnBehalfOfEntryID = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The display name of the on-behalf-of originator of the item. 
			/// Identifies the on-behalf-of originator of an Outlook item. Use this value
			/// to determine whether an item was sent directly by its ostensible sender 
			/// or delegated by another user as an on-behalf-of sender.
			/// </summary>
			public string SentOnBehalfOfName
			{
				get { return this.m_SentOnBehalfOfName; }
				set { m_SentOnBehalfOfName = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Integer - The size in bytes (Bytes) of the Microsoft Outlook item. 
			/// </summary>
			public int Size
			{
				get { return this.m_Size; }
				set { m_Size = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The subject of the Microsoft Outlook item. 
			/// </summary>
			public string Subject
			{
				get { return this.m_Subject; }
				set { m_Subject = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - Whether the item was submitted.
			/// </summary>
			public string Submitted
			{
				get { return this.m_Submitted; }
				set { m_Submitted = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The display names for to recipients. 
			/// </summary>
			public string To
			{
				get { return this.m_To; }
				set { m_To = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// Boolean - Whether an odItem has been marked as unread. 
			/// </summary>
			public bool UnRead
			{
				get { return this.m_UnRead; }
				set { m_UnRead = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The voting options associated with the Microsoft Outlook item. 
			/// </summary>
			public string VotingOptions
			{
				get { return this.m_VotingOptions; }
				set { m_VotingOptions = value; }
			}
			/// <summary>
			/// Gets/Sets
			/// String - The voting response recorded in the message.
			/// </summary>
			public string VotingResponse
			{
				get { return this.m_VotingResponse; }
				set { m_VotingResponse = value; }
			}


			public string InetAcctID
			{
				get { return this.m_InetAcctID; }
				set { m_InetAcctID = value; }
			}


			public string InetAcctName
			{
				get { return this.m_InetAcctName; }
				set { m_InetAcctName = value; }
			}

			public string RemoteEID
			{
				get { return this.m_RemoteEID; }
				set { m_RemoteEID = value; }
			}

			public string XMailer
			{
				get { return this.m_XMailer; }
				set { m_XMailer = value; }
			}

			public string NextSendAcct
			{
				get { return this.m_NextSendAcct; }
				set { m_NextSendAcct = value; }
			}
			public string PrimarySentAcct
			{
				get { return this.m_PrimarySentAcct; }
				set { m_PrimarySentAcct = value; }
			}

			public string TransportMessageHeader
			{
				get { return this.m_TransportMessageHeader; }
				set { m_TransportMessageHeader = value; }
			}
			public string InternetMessageID
			{
				get { return this.m_InternetMessageID; }
				set { m_InternetMessageID = value; }
			}
			public string ListUnsubscribe
			{
				get { return this.m_ListUnsubscribe; }
				set { m_ListUnsubscribe = value; }
			}


			#region Constructor
			/// <summary>
			/// Email item 
			/// </summary>
			/// <param name="p_msgID"></param>
			internal EmailItemE(long p_msgID
				, DataRow p_objDataRow
				, System.Data.DataTable p_Attachments
				, System.Data.DataTable p_Recipients)
			{
				// initialize must run first. The read methods fill only the fields for which data
				// is present, and everything else keeps these defaults.
				this.initialize(); // initialize all internal varibles
				// This constructor always marks the item deleted, and IsDeleted has no setter.
				this.m_IsDeleted = true;
				this.m_msgID = p_msgID;
				// The source tables are kept as passed, alongside the lists built from them.
				this.m_msgAttachments = p_Attachments;
				this.m_msgRecipients = p_Recipients;

				this.m_IsDeleted = true;
				// Recipients are read first, then the mail row, then attachments. readRecipients
				// and readAttachments have no exception handling of their own, so a cell of the
				// wrong type in either table ends the constructor with an exception. Problems in
				// the mail row are absorbed column by column.
				this.readRecipients(p_Recipients);
				this.readMailProperties(p_objDataRow);
				this.readAttachments(p_Attachments);
			}
			#endregion Constructor

			/// <summary>
			/// Read mail properties from the data row
			/// </summary>
			/// <returns></returns>
			private bool readMailProperties(DataRow p_objDataRow)
			{
				string emailFrom = string.Empty;
				string emailFromType = string.Empty;

				foreach (DataColumn objCol in p_objDataRow.Table.Columns)
				{
					// Each column has its own try. A bad value, such as an unparsable number or
					// date or a value of the wrong type for a cast, leaves only that field at its
					// default, and the remaining columns are still read. The method therefore
					// always returns true.
					try
					{
						// Null, DBNull and empty-text columns are skipped, so the matching field
						// keeps the default set by initialize.
						if (p_objDataRow[objCol.ColumnName] == System.DBNull.Value
							|| p_objDataRow[objCol.ColumnName].ToString() == null
							|| p_objDataRow[objCol.ColumnName].ToString() == String.Empty)
						{
							continue;
						}
						// Column names are matched exactly and case-sensitively, spelling
						// included. A column whose name matches no case is ignored.
						switch (objCol.ColumnName)
						{
							case "PrAlternate Recipient Allowed":
								// Only the exact text "1" counts as true, here and in the other
								// yes/no columns. "True", "-1" or any other text gives false.
								this.m_AlternateRecipientAllowed =
									p_objDataRow[objCol].ToString() == "1" ? true : false;
								break;
							case "BCC Addresses":
								this.m_BCC = p_objDataRow[objCol].ToString();
								break;
							case "Billing Information":
								this.m_BillingInformation = p_objDataRow[objCol].ToString();
								break;
							case "Plain Text Email Body":
								this.m_Body = p_objDataRow[objCol].ToString();
								break;
							case "Body Prefix":
								this.m_BodyPrefix = p_objDataRow[objCol].ToString();
								break;
							case "Body Format":
								this.m_BodyFormat =
									Int32.Parse(p_objDataRow[objCol].ToString());
								break;
							case "Keywords":
								this.m_Categories = p_objDataRow[objCol].ToString();
								break;
							case "CC Addresses":
								this.m_CC = p_objDataRow[objCol].ToString();
								break;
							case "Task Companies":
								this.m_Companies = p_objDataRow[objCol].ToString();
								break;
							case "Contacts":
								this.m_Contacts = p_objDataRow[objCol].ToString();
								break;
							case "Conversation Index":
								this.m_ConversationIndex = p_objDataRow[objCol].ToString();
								break;
							case "Conversation Topic":
								this.m_ConversationTopic = p_objDataRow[objCol].ToString();
								break;
							case "Creation Date":
								// Dates are parsed with the current culture, so the same text may
								// parse to a different date, or fail, on another locale. A failure
								// leaves the default from initialize.
								if (p_objDataRow[objCol] != System.DBNull.Value)
									if (p_objDataRow[objCol].ToString() != "")
										this.m_CreationTime =
											System.DateTime.Parse(p_objDataRow[objCol].ToString());
								break;
							case "PrEntry ID":
								this.m_EntryID = p_objDataRow[objCol].ToString();
								break;
							case "Appointment Reminder Time":
								if (p_objDataRow[objCol] != System.DBNull.Value)
									if (p_objDataRow[objCol].ToString() != "")
										this.m_FlagDueBy =
											System.DateTime.Parse(p_objDataRow[objCol].ToString());
								break;
							case "PR_FLAG_ICON":
								this.m_FlagIcon = Int32.Parse(p_objDataRow[objCol].ToString());
								break;
							case "FollowUp":
								this.m_FlagRequest = p_objDataRow[objCol].ToString();
								break;
							case "Flags":
								// Only bits 0x1 and 0x8 are carried into m_Flags and all others
								// are dropped. For propFlags = 9, m_Flags is 9 and UnRead and Sent
								// are both false. For 0x13, m_Flags is 1, UnRead is false and Sent
								// is true. For 0, m_Flags is 0 and both are true, replacing the
								// default of 1 set in initialize.
								Int32 propFlags = Int32.Parse(p_objDataRow[objCol].ToString());
								Int32 flag = 0;
								if ((propFlags & 0x1) == 1)
									flag = flag | 1;
								this.m_UnRead = (propFlags & 0x1) == 1 ? false : true;
								flag = ((propFlags & 8) == 8) ? flag | 8 : flag;

								this.m_Sent = ((propFlags & 8) == 8) ? false : true;
								this.m_Flags = flag;
								break;
							case "Hide Attachments":
								this.m_HidePaperClip =
									p_objDataRow[objCol].ToString() == "1" ? true : false;
								break;
							case "HTML Email Body":
								this.m_bytArrHtmlBody = (byte[])p_objDataRow[objCol];
								// The bytes are read as ISO-8859-1 and re-encoded to UTF-8 before
								// decoding, so each input byte becomes the character with the same
								// code; byte 0xE9 becomes 'é'. The raw bytes are kept unchanged in
								// m_bytArrHtmlBody.
								this.m_HTMLBody = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Convert(
									System.Text.Encoding.GetEncoding("iso-8859-1") ,
									System.Text.Encoding.UTF8 ,
									(byte[])p_objDataRow[objCol] ));
								break;
							case "Importance Level":
								Int32 mImportance =
									Int32.Parse(p_objDataRow[objCol].ToString());
								// Values outside Low, Normal and High are ignored. An importance
								// of 5, for example, keeps the default 1, which equals
								// ImportanceType.Normal.
								switch (mImportance)
								{
									case (Int32)(ImportanceType.Low):
									case (Int32)(ImportanceType.Normal):
									case (Int32)(ImportanceType.High):
										this.m_Importance = mImportance;
										break;
								}
								break;
							case "Internet Code Page":
								this.m_InternetCodepage =
									Int32.Parse(p_objDataRow[objCol].ToString());
								break;
							case "Modification Date":
								if (p_objDataRow[objCol] != System.DBNull.Value)
									if (p_objDataRow[objCol].ToString() != "")
										this.m_LastModificationTime =
											System.DateTime.Parse(p_objDataRow[objCol].ToString());
								break;
							case "IPM Class":
								this.m_IPMClass = p_objDataRow[objCol].ToString();
								break;
							case "Mileage":
								this.m_Mileage = p_objDataRow[objCol].ToString();
								break;
							case "No Aging":
								this.m_NoAging =
									p_objDataRow[objCol].ToString() == "1" ? true : false;
								break;
							case "Global Delivery Report":
								this.m_OriginatorDeliveryReportRequested =
									p_objDataRow[objCol].ToString() == "1" ? true : false;
								break;
							case "Outllok Internal Version":
								this.m_OutlookInternalVersion =
									Int32.Parse(p_objDataRow[objCol].ToString());
								break;
							case "Outlook Version":
								this.m_OutlookVersion = p_objDataRow[objCol].ToString();
								break;
							case "Read Receipt":
								this.m_ReadReceiptRequested =
									p_objDataRow[objCol].ToString() == "1" ? true : false;
								break;
							case "Outlook Recipient Structure Name":
								this.m_ReceivedByName = p_objDataRow[objCol].ToString();
								break;
							case "Date":
								if (p_objDataRow[objCol] != System.DBNull.Value)
									if (p_objDataRow[objCol].ToString() != "")
									{
										this.m_ReceivedTime =
											System.DateTime.Parse(p_objDataRow[objCol].ToString());
									}
								break;
							case "Reassignment Prohibited":
								this.m_RecipientReassignmentProhibited =
									p_objDataRow[objCol].ToString() == "1" ? true : false;
								break;
							case "Reminder Alarm":
								this.m_ReminderSet =
									p_objDataRow[objCol].ToString() == "1" ? true : false;
								break;
							case "Reminder Time":
								if (p_objDataRow[objCol] != System.DBNull.Value)
									if (p_objDataRow[objCol].ToString() != "")
										this.m_ReminderTime =
											System.DateTime.Parse(p_objDataRow[objCol].ToString());
								break;
							case "RTF Compressed Body":
								string tmpstr;
								// The return value is not checked. On failure tmpstr is null, so
								// RTFBody becomes null. A value that is not byte[] makes the cast
								// throw, and the per-column catch absorbs it.
								EmailItem.GenericMessageItem.LzfuDecoderVersion2((byte[])
									p_objDataRow[objCol] , out tmpstr);
								this.m_RTFBody = tmpstr;
								break;
							case "Second Sender Address":
								this.m_SenderEmailAddress = p_objDataRow[objCol].ToString();
								break;
							case "Second Sender Access Method":
								this.m_SenderEmailType = p_objDataRow[objCol].ToString();
								break;
							case "Second Sender Structure":
								// The binary value becomes uppercase hex with no separators; bytes
								// 0x0A, 0xFF give "0AFF".
								this.m_SenderEntryID = (byte[])p_objDataRow[objCol] == null
									? "" : System.BitConverter.ToString((byte[])p_objDataRow[objCol]).Replace("-","");
								break;
							case "Second Sender Structure Name":
								this.m_SenderName = p_objDataRow[objCol].ToString();
								break;
							case "Sensitivity":
								Int32 sensitivity = Int32.Parse(p_objDataRow[objCol].ToString());
								// Values outside 0 to 3 are ignored, and the default 0,
								// SensitivityType.Normal, is kept.
								switch (sensitivity)
								{
									case (Int32)SensitivityType.Normal:
									case (Int32)SensitivityType.Personal:
									case (Int32)SensitivityType.Private:
									case (Int32)SensitivityType.Confidential:
										this.m_Sensitivity = sensitivity;
										break;
								}
								break;
							case "Submit date":
								if (p_objDataRow[objCol] != System.DBNull.Value)
									if (p_objDataRow[objCol].ToString() != "")
										this.m_SentOn =
											System.DateTime.Parse(p_objDataRow[objCol].ToString());
								break;
							case "Sender Address":
								this.m_SentOnBehalfOfEmailAddress =
									p_objDataRow[objCol].ToString();
								break;
							case "Sender Access Method":
								this.m_SentOnBehalfOfEmailType = p_objDataRow[objCol].ToString();
								break;
							case "Sender Structure":
								this.m_SentOnBehalfOfEntryID = (byte[])p_objDataRow[objCol] == null
									? "" : System.BitConverter.ToString((byte[])p_objDataRow[objCol]).Replace("-","");
								break;
							case "Sender Structure Name":
								this.m_SentOnBehalfOfName = p_objDataRow[objCol].ToString();
								break;
							case "Message Size":
								this.m_Size = Int32.Parse(p_objDataRow[objCol].ToString());
								break;
							case "Email Subject":
								this.m_Subject = p_objDataRow[objCol].ToString();
								break;
							case "Sent To Address":
								this.m_To = p_objDataRow[objCol].ToString();
								break;
							case "Email InetAcctID":
								this.m_InetAcctID = p_objDataRow[objCol].ToString();
								break;
							case "Email InetAcctName":
								this.m_InetAcctName = p_objDataRow[objCol].ToString();
								break;
							case "Email RemoteEID":
								// This uses the same hex rendering as the sender structures. A
								// value that is not byte[] throws, the per-column catch absorbs
								// it, and RemoteEID stays null.
								this.m_RemoteEID = System.BitConverter.ToString((byte[])p_objDataRow[objCol]).Replace("-","");
								break;
							case "x-mailer":
								this.m_XMailer = p_objDataRow[objCol].ToString();
								break;
							case "Email NextSendAcct":
								this.m_NextSendAcct = p_objDataRow[objCol].ToString();
								break;
							case "Email PrimarySendAcct":
								this.m_PrimarySentAcct = p_objDataRow[objCol].ToString();
								break;
							case "Email Header":
								this.m_TransportMessageHeader = p_objDataRow[objCol].ToString();
								break;
							case "Message ID":
								this.m_InternetMessageID = p_objDataRow[objCol].ToString();
								break;
							case "PR_LIST_UNSUBSCRIBE_W":
								this.m_ListUnsubscribe = p_objDataRow[objCol].ToString();
								break;
							default:
								break;
						}
					}
					catch (Exception ex)
					{
					}
				}
				return true;
			}

			#region initialize (if you want to add initialize variables)
			/// <summary>
			/// Method initializes the variables for MailBox Contacts
			/// To set up the boundary for each property
			/// </summary>
			private void initialize()
			{
				m__Reserved4 = 0;
				m__Reserved5 = 0;
				m_AlternateRecipientAllowed = false;
				m_AutoForwarded = false;
				m_BCC = null;
				m_BillingInformation = null;
				m_Body = null;
				m_BodyFormat = 0;
				m_Categories = null;
				m_CC = null;
				m_Companies = null;
				m_ConversationIndex = null;
				m_ConversationTopic = null;
				m_CreationTime = DateTime.MinValue;
				m_DeferredDeliveryTime = DateTime.MinValue;
				m_DeleteAfterSubmit = false;
				m_DownloadPictures = false;
				m_EntryID = null;
				// This is parsed at run time with the current culture; "1/1" is the first of
				// January whether the culture puts the month or the day first. Unset date fields
				// hold either this year-4500 value or DateTime.MinValue, depending on the field,
				// so a test for an unset date must use the right one.
				m_ExpiryTime = System.DateTime.Parse("1/1/4500 12:00:00 AM");
				m_Flags = 1; // unread
				m_FlagDueBy = System.DateTime.Parse("1/1/4500 12:00:00 AM");
				m_FlagIcon = 0;
				m_FlagRequest = null;
				m_FlagStatus = 0;
				m_HidePaperClip = false;
				m_HTMLBody = null;
				// 1 equals ImportanceType.Normal.
				m_Importance = 1;
				// This value is kept unless the "IPM Class" column has text. It is read through
				// both IPMClass and MessageClass.
				m_IPMClass = ("IPM.Note");
				m_InternetCodepage = 0;
				m_LastModificationTime = DateTime.MinValue;
				m_Mileage = null;
				m_Modified = false;
				m_NoAging = false;
				m_OriginatorDeliveryReportRequested = false;
				m_OutlookInternalVersion = 0;
				m_OutlookVersion = null;
				m_Parent = null;
				m_Read = false;
				m_ReadReceiptRequested = false;
				m_ReceivedByEntryID = null;
				m_ReceivedByName = null;
				m_ReceivedOnBehalfOfEntryID = null;
				m_ReceivedOnBehalfOfName = null;
				m_ReceivedTime = DateTime.MinValue;
				m_RecipientReassignmentProhibited = false;
				m_ReminderOverrideDefault = false;
				m_ReminderPlaySound = false;
				m_ReminderSet = false;
				m_ReminderSoundFile = null;
				m_ReminderTime = System.DateTime.Parse("1/1/4500 12:00:00 AM");
				m_ReplyRecipientNames = null;
				m_RTFBody = null;
				m_SenderEmailAddress = null;
				m_SenderEmailType = null;
				m_SenderEntryID = null;
				m_SenderName = null;
				m_Sensitivity = 0;
				m_Sent = true;
				m_SentOn = DateTime.MinValue;
				m_SentOnBehalfOfEmailAddress = null;
				m_SentOnBehalfOfEmailType = null;
				m_SentOnBehalfOfEntryID = null;
				m_SentOnBehalfOfName = null;
				m_Size = 0;
				m_Subject = null;
				m_Submitted = null;
				m_To = null;
				m_UnRead = false;
				m_VotingOptions = null;
				m_VotingResponse = null;
				m_InetAcctID = null;
				m_InetAcctName = null;
				m_RemoteEID = null;
				m_XMailer = null;
				m_NextSendAcct = null;
				m_PrimarySentAcct = null;
				m_TransportMessageHeader = null;
				m_InternetMessageID = null;
				m_ListUnsubscribe = null;
			}
			#endregion ini
		}
		#endregion EmailItemE
	}
}
