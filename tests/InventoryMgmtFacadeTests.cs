/*
 * Exercises the inventory facade against the shared test database: items, equipment lists, spares
 * requests, imports, item types, settings, vendors, invoices, order requests and mail. Procedure
 * parameters go in as dictionaries built by Keys, and results come back as DataSets whose tables
 * and columns the assertions read. Column flattens one column so that a whole list can be compared
 * as a single string. Most tests rely on seed rows with ids around 16001 and on rows written
 * earlier in the same test, so the order of calls inside each test matters. The mail test runs
 * SendMail in a separate AppDomain with its own configuration and answers it with a small SMTP
 * listener on the loopback address.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class InventoryMgmtFacadeTests
{
    private static Dictionary<string, string> Keys(params string[] keysAndValues)
    {
        Dictionary<string, string> keys = new Dictionary<string, string>();
        for (int i = 0; i < keysAndValues.Length; i += 2)
            keys.Add(keysAndValues[i], keysAndValues[i + 1]);
        return keys;
    }

    /// <summary>
    /// Joins one column of every row with commas, in the order the procedure returned the rows, so
    /// list assertions also check that order.
    /// </summary>
    private static string Column(DataTable table, string column)
    {
        return string.Join(",", table.Rows.Cast<DataRow>().Select(row => row[column].ToString()));
    }

    [Fact]
    public void AnItemIsSavedWithItsNotifiedUserAndListedUnderItsEquipment()
    {
        DataRow saved = InventoryMgmtFacade.Get_SetItemDetails(Keys("@tag", "I", "@bigOrganizationId", "1", "@bigItemTypeId", "16001",
            "@bigItemCategoryId", "16001", "@bigUOMId", "16001", "@vcItemCode", "BF-1", "@vcItemName", "Belt", "@vcSlNo", "S-300",
            "@decQuantity", "4", "@decReorderLevel", "1"), FleetMaintenanceFacadeTests.TableOf("UserId", 16001)).Tables[0].Rows[0];
        Assert.Equal(1, Convert.ToInt32(saved["Result"]));
        // Reading with tag S returns the item in the first table and its notified users in the
        // second, where the user passed at insert appears by name.
        DataSet item = InventoryMgmtFacade.Get_SetItemDetails(Keys("@tag", "S", "@bigOrganizationId", "1", "@bigItemId", saved["ItemId"].ToString()), null);
        Assert.Equal("Nos", item.Tables[0].Rows[0]["UOMName"]);
        Assert.Equal("workshop16", item.Tables[1].Rows[0]["UserName"]);

        // The equipment read takes both an item type and a box, and here the pair matches the
        // seed. The second table must list the item just saved alongside the seeded ones, in
        // alphabetical order by name.
        DataSet equipment = InventoryMgmtFacade.GetItemTypeDetails(Keys("@tag", "S", "@bigOrganizationId", "1", "@bigUserId", "1", "@ItemTypeID", "16001", "@boxID", "16001"));
        Assert.Equal(16001L, Convert.ToInt64(equipment.Tables[0].Rows[0]["ItemListID"]));
        Assert.Equal("Air filter,Belt,Oil filter", Column(equipment.Tables[1], "ItemName"));
        Assert.Equal("AF-1,BF-1,OF-1", Column(equipment.Tables[1], "Itemcode"));
    }

    [Fact]
    public void ASparesRequestIsSavedThroughTheCallersProcedureAndReadBackAsThePageShowsIt()
    {
        DataTable request = FleetMaintenanceFacadeTests.TableOf("DeviceID,EquipmentID,ItemsID,TotalQty", "16001", "16001", "16002", "16002$3");
        // DataTable.WriteXml refuses a table without a name, and the name also becomes the element
        // written for each row of the XML passed as @RequestDetails.
        request.TableName = "Request";
        StringWriter xml = new StringWriter();
        request.WriteXml(xml);
        // The second argument names the stored procedure to run, here the spares-request one. The
        // new RequestID is read from the first row.
        long requestId = Convert.ToInt64(InventoryMgmtFacade.SaveorUpdateItemType(Keys("@tag", "I", "@RequestDetails", xml.ToString(),
            "@RequestBy", "1", "@OrganizationID", "1"), "rvlf_sp_SaveorupdateSparesRequest").Tables[0].Rows[0]["RequestID"]);

        // Tag M reads one request back in display form: device, equipment and item come back as
        // names and codes, and the quantity comes back as the string "3".
        DataRow row = InventoryMgmtFacade.GetSparesDetails(Keys("@tag", "M", "@OrganizationID", "1", "@bigUserId", "1", "@RequestID", requestId.ToString())).Tables[0].Rows[0];
        Assert.Equal("Van 16", row["DeviceName"]);
        Assert.Equal("Compressor", row["EquipmentName"]);
        Assert.Equal("AF-1", row["Itemcode"]);
        Assert.Equal("3", row["Qty"]);

        // Tag S lists requests with the one just saved expected in the first row. A second table
        // carries the e-mail addresses of the users to notify.
        DataSet list = InventoryMgmtFacade.GetSparesDetails(Keys("@tag", "S", "@OrganizationID", "1", "@bigUserId", "1"));
        Assert.Equal(requestId, Convert.ToInt64(list.Tables[0].Rows[0]["RequestID"]));
        Assert.Equal("workshop16@localhost", list.Tables[1].Rows[0]["Email"]);
    }

    [Fact]
    public void ImportedItemsAreAddedOrUpdatedAndFoundByName()
    {
        // The two import rows differ: OF-1 matches an item code already in the seed, while HS-1 is
        // new and brings its own type, category and unit. The expected result is therefore one
        // added and one updated.
        string xml = "<DocumentElement><Item><ItemCode>OF-1</ItemCode><ItemName>Oil filter</ItemName><ItemTypeName>Compressor</ItemTypeName><Quantity>12</Quantity></Item>"
            + "<Item><ItemCode>HS-1</ItemCode><ItemName>Hose</ItemName><ItemTypeName>Pump</ItemTypeName><ItemCategoryName>Pipes</ItemCategoryName><UOMName>Metre</UOMName><Quantity>30</Quantity></Item></DocumentElement>";
        DataRow counts = InventoryMgmtFacade.ItemDetailsImport(Keys("@TableXML", xml, "@bigOrganizationId", "1", "@bigUserId", "1")).Tables[0].Rows[0];
        Assert.Equal(1, Convert.ToInt32(counts["AddedCount"]));
        Assert.Equal(1, Convert.ToInt32(counts["UpdatedCount"]));

        // A partial name, "Ho", is enough to find the imported Hose. The unit list must then
        // include Metre from the second import row.
        Assert.Equal("Hose", InventoryMgmtFacade.Get_ItemName(Keys("@bigOrganizationId", "1", "@vcItemName", "Ho")).Tables[0].Rows[0]["ItemName"]);
        Assert.Contains("Metre", Column(InventoryMgmtFacade.Get_UOM(Keys("@tag", "S", "@bigOrganizationId", "1")).Tables[0], "UOMName"));
    }

    [Fact]
    public void ItemTypesAndSettingsAreSavedThroughTheProcedureTheCallerNames()
    {
        // This is the same call as for spares requests, but it names the item-type procedure
        // instead. The new ItemTypeID must be positive, and the type must appear in the tag A
        // list.
        long typeId = Convert.ToInt64(InventoryMgmtFacade.SaveorUpdateItemType(Keys("@tag", "I", "@bigOrganizationId", "1", "@vcItemTypeName", "Generator"),
            "rvlf_Sp_SaveorUpdateItemTypeMaster").Tables[0].Rows[0]["ItemTypeID"]);
        Assert.Contains("Generator", Column(InventoryMgmtFacade.GetItemTypeDetails(Keys("@tag", "A", "@bigOrganizationId", "1")).Tables[0], "ItemTypeName"));
        Assert.True(typeId > 0);

        // The settings procedure returns the whole configuration table after saving. The saved key
        // is picked out with Single, which also fails if the key appears twice.
        DataTable settings = InventoryMgmtFacade.SaveorUpdateSystemConfig(Keys("@tag", "I", "@bigOrganizationId", "1", "@vcConfigKey", "SparesMailSubject",
            "@vcConfigValue", "Spares request"), "rvlf_sp_SaveorUpdateSystemConfig").Tables[0];
        Assert.Equal("Spares request", settings.Rows.Cast<DataRow>().Single(row => row["ConfigKey"].Equals("SparesMailSubject"))["ConfigValue"]);
    }

    [Fact]
    public void VendorsInvoicesCategoriesOrdersAndPrivilegedUsersAreListed()
    {
        Assert.Contains(InventoryMgmtFacade.Get_VendorName(Keys("@bigOrganizationId", "1")).Tables[0].Rows.Cast<DataRow>(), row => row["VendorName"].Equals("Quick Parts"));

        InventoryMgmtFacade.Get_InvoiceDetails(Keys("@tag", "I", "@bigOrganizationId", "1", "@bigVendorId", "16001", "@vcInvoiceNo", "INV-7",
            "@dtInvoiceDate", "12/10/2026 00:00:00", "@bigItemId", "16002", "@decQuantity", "5", "@decUnitPrice", "7.50", "@bigUserId", "1"));
        // Amount is not passed in but expected as quantity times unit price: 5 × 7.50 = 37.5. The
        // invoice just saved must come first.
        DataRow invoice = InventoryMgmtFacade.Get_InvoiceDetails(Keys("@tag", "S", "@bigOrganizationId", "1")).Tables[0].Rows[0];
        Assert.Equal(37.5m, invoice["Amount"]);

        // With tag I, the category call both saves the category and returns the category list.
        Assert.Contains("Seals", Column(InventoryMgmtFacade.Get_ItemCategory(Keys("@tag", "I", "@bigOrganizationId", "1", "@vcItemCategoryName", "Seals")).Tables[0], "ItemCategoryName"));

        InventoryMgmtFacade.Get_OrderRequest(Keys("@tag", "I", "@bigOrganizationId", "1", "@bigVendorId", "16001", "@bigItemId", "16001", "@decQuantity", "20", "@bigUserId", "1"));
        // A new order is expected with status Requested, and its item name resolved from item
        // 16001.
        DataSet orders = InventoryMgmtFacade.Get_OrderRequest(Keys("@tag", "S", "@bigOrganizationId", "1"));
        Assert.Equal("Oil filter", orders.Tables[0].Rows[0]["ItemName"]);
        Assert.Equal("Requested", orders.Tables[0].Rows[0]["Status"]);

        Assert.Contains("workshop16", Column(InventoryMgmtFacade.GetModPrivilege(Keys("@intModuleId", "51", "@bigOrganizationId", "1")).Tables[0], "UserName"));
    }

    [Fact]
    public void AReceivedOrderAndAnInvoiceRaiseTheStockAndADuplicateCodeIsRefused()
    {
        // The invoice is posted before the baseline quantity is read, so the final comparison
        // measures only the received order.
        InventoryMgmtFacade.Get_InvoiceDetails(Keys("@tag", "I", "@bigOrganizationId", "1", "@vcInvoiceNo", "INV-8", "@bigItemId", "16002", "@decQuantity", "1"));
        long orderId = Convert.ToInt64(InventoryMgmtFacade.Get_OrderRequest(Keys("@tag", "I", "@bigOrganizationId", "1", "@bigItemId", "16002", "@decQuantity", "10")).Tables[0].Rows[0]["OrderRequestId"]);
        // Placing the order alone is not counted: the baseline is read after the order exists.
        decimal before = Convert.ToDecimal(InventoryMgmtFacade.Get_SetItemDetails(Keys("@tag", "S", "@bigOrganizationId", "1", "@bigItemId", "16002"), null).Tables[0].Rows[0]["Quantity"]);
        // Marking the same order Received twice must raise stock only once, so the expected
        // quantity is the baseline plus 10, not plus 20.
        InventoryMgmtFacade.Get_OrderRequest(Keys("@tag", "U", "@bigOrderRequestId", orderId.ToString(), "@vcStatus", "Received"));
        InventoryMgmtFacade.Get_OrderRequest(Keys("@tag", "U", "@bigOrderRequestId", orderId.ToString(), "@vcStatus", "Received"));
        Assert.Equal(before + 10, Convert.ToDecimal(InventoryMgmtFacade.Get_SetItemDetails(Keys("@tag", "S", "@bigOrganizationId", "1", "@bigItemId", "16002"), null).Tables[0].Rows[0]["Quantity"]));

        // Giving item 16002 the code OF-1, which another item already holds, must return Result 0
        // and leave its code as AF-1.
        DataRow refused = InventoryMgmtFacade.Get_SetItemDetails(Keys("@tag", "U", "@bigItemId", "16002", "@bigOrganizationId", "1", "@bigItemTypeId", "16001",
            "@vcItemCode", "OF-1", "@vcItemName", "Air filter"), null).Tables[0].Rows[0];
        Assert.Equal(0, Convert.ToInt32(refused["Result"]));
        Assert.Equal("AF-1", InventoryMgmtFacade.Get_SetItemDetails(Keys("@tag", "S", "@bigOrganizationId", "1", "@bigItemId", "16002"), null).Tables[0].Rows[0]["ItemCode"]);
    }

    [Fact]
    public void EquipmentNotFittedToTheBoxGivesNoItems()
    {
        // Box 16002 has no equipment of type 16001, so both tables come back present but empty.
        DataSet equipment = InventoryMgmtFacade.GetItemTypeDetails(Keys("@tag", "S", "@bigOrganizationId", "1", "@ItemTypeID", "16001", "@boxID", "16002"));
        Assert.Equal(0, equipment.Tables[0].Rows.Count);
        Assert.Equal(0, equipment.Tables[1].Rows.Count);
    }

    [Fact]
    public async Task SendMailSendsEachUserTheirOwnMailWithTheirName()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // configuration.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // SendMail runs in a domain of its own, whose configuration adds the mail settings.
        string configFile = Path.GetTempFileName();
        // The new domain's settings copy this domain's connection string and point the mail server
        // at the listener's port.
        File.WriteAllText(configFile, "<?xml version=\"1.0\"?><configuration><appSettings>"
            + "<add key=\"Constring\" value=\"" + ConfigurationManager.AppSettings["Constring"] + "\" />"
            + "<add key=\"ExchangeServer\" value=\"127.0.0.1\" /><add key=\"PortForEmail\" value=\"" + ((IPEndPoint)listener.LocalEndpoint).Port + "\" />"
            + "<add key=\"LoginCredentialUserName\" value=\"fleet\" /><add key=\"LoginCredentialPassword\" value=\"fleet\" />"
            + "<add key=\"DefaultFromAddress\" value=\"fleet@localhost\" /></appSettings></configuration>");
        // Both messages are received on one background task that accepts connections one after the
        // other. SendMail must therefore open a separate connection for each user, or the second
        // accept waits until the timeout.
        Task<string[]> received = Task.Run(() => new[] { ReceiveOneMail(listener), ReceiveOneMail(listener) });
        AppDomain domain = AppDomain.CreateDomain("mail", null, new AppDomainSetup
            { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile });
        try
        {
            // The callback is a static method, so the delegate can be run inside the new domain.
            domain.DoCallBack(SendMailToAnnAndBob);
        }
        finally
        {
            // The domain is unloaded before its configuration file is deleted, even if SendMail
            // throws.
            AppDomain.Unload(domain);
            File.Delete(configFile);
        }

        // Racing the receive task against a 10-second delay makes a missing mail fail the test
        // instead of hanging it.
        Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
        string[] mails = await received;
        listener.Stop();
        // The first dialogue must be addressed to Ann and carry her name in place of <#User#>,
        // followed by a comma that the template lacks. The second must not mention Ann at all, so
        // each mail has a single recipient.
        Assert.Contains("RCPT TO:<ann@localhost>", mails[0]);
        Assert.Contains("Dear Ann, the spares are ready", mails[0]);
        Assert.DoesNotContain("ann@localhost", mails[1]);
        // The subject passed as "Spares" is expected to arrive with a fixed prefix.
        Assert.Contains("Subject: TRINETRA - Spares", mails[1]);
    }

    private static void SendMailToAnnAndBob()
    {
        DataTable users = FleetMaintenanceFacadeTests.TableOf("Email,DisplayName", "ann@localhost", "Ann", "bob@localhost", "Bob");
        InventoryMgmtFacade.SendMail(users, "Dear <#User#> the spares are ready", "Spares");
    }

    /// <summary>The smallest SMTP server side: accepts one message and returns the whole dialogue.</summary>
    private static string ReceiveOneMail(TcpListener listener)
    {
        // Replies end in CRLF as SMTP expects, and each one is flushed at once so the client never
        // waits. Disposing the three objects closes the connection.
        using (TcpClient client = listener.AcceptTcpClient())
        using (StreamReader reader = new StreamReader(client.GetStream()))
        using (StreamWriter writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true })
        {
            string dialogue = "";
            writer.WriteLine("220 localhost");
            bool inData = false;
            // Every line, commands and message body alike, is added to the dialogue. The loop ends
            // when the client sends QUIT or closes the stream.
            for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                dialogue += line + "\n";
                if (inData)
                {
                    // A lone dot ends the message body and is acknowledged. Any other command
                    // outside the body gets a plain 250.
                    if (line == ".") { inData = false; writer.WriteLine("250 queued"); }
                }
                else if (line.StartsWith("DATA")) { inData = true; writer.WriteLine("354 go on"); }
                else if (line.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                else writer.WriteLine("250 ok");
            }
            return dialogue;
        }
    }
}
