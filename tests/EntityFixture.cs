/*
 * Builds an Entity Framework ObjectSet<Item> from in-memory metadata, so queries over it can be
 * turned into SQL text without a database. Create first hooks resource resolution, because loading
 * the schemas makes the EF assembly ask for embedded files, and EfFiles supplies them. The
 * conceptual model, store model and mapping are then registered on one MetadataWorkspace, which an
 * EntityConnection wraps around an unopened SqlConnection. The static Items field runs this once
 * per AppDomain, and QueryableTests uses both Items and Item.
 */
using System;
using System.Data.EntityClient;
using System.Data.Mapping;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace WELVOVIO.Framework.Core.Tests
{
    /// <summary>
    /// Only Id appears in the metadata below; Name exists on the CLR class alone.
    /// </summary>
    public class Item { public int Id { get; set; } public string Name { get; set; } }

    // Serves the files Mono's System.Data.Entity.dll lacks: EF's schemas (any will do) and
    // SqlClient's provider manifest with the store types used below.
    class EfFiles : Assembly
    {
        /// <summary>
        /// Ends with the closing apostrophe, so each use can be followed directly by "&gt;" and the
        /// attribute stays quoted.
        /// </summary>
        const string Pm = "http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'";

        /// <summary>
        /// Chooses by the requested name, with a new stream on each call. Any .xml name gets a
        /// manifest that declares only the int store type, as Int32. ProviderManifest.xsd gets a
        /// lax schema whose root element accepts any content, and every other name gets an empty
        /// schema.
        /// </summary>
        public override Stream GetManifestResourceStream(string name) => new MemoryStream(Encoding.UTF8.GetBytes(
            name.EndsWith(".xml") ? "<ProviderManifest Namespace='SqlServer' xmlns='" + Pm + "><Types><Type Name='int' PrimitiveTypeKind='Int32'/></Types></ProviderManifest>"
            : "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'" + (name.EndsWith("ProviderManifest.xsd")
                ? " targetNamespace='" + Pm + "><xs:element name='ProviderManifest'><xs:complexType><xs:sequence><xs:any processContents='skip' maxOccurs='unbounded'/></xs:sequence><xs:anyAttribute processContents='skip'/></xs:complexType></xs:element></xs:schema>"
                : "/>")));
    }

    static class EntityFixture
    {
        /// <summary>
        /// Each document is wrapped as a one-element reader array, the form the item collection
        /// constructors take.
        /// </summary>
        static XmlReader[] Doc(string xml) => new[] { XmlReader.Create(new StringReader(xml)) };

        // An ObjectSet over a SqlConnection that is never opened: enough for ToTraceString.
        public static readonly ObjectSet<Item> Items = Create();

        static ObjectSet<Item> Create()
        {
            // Answers only requests made by the assembly that defines ObjectContext; returning
            // null leaves every other lookup to fail as usual. The handler stays attached for the
            // rest of the AppDomain.
            AppDomain.CurrentDomain.ResourceResolve += (s, e) => e.RequestingAssembly == typeof(ObjectContext).Assembly ? new EfFiles() : null;
            // Shared opening of the Item type in both schemas. Each caller appends its own type
            // name for Id: Int32 in the conceptual schema and int in the store, which is why the
            // manifest only declares int.
            const string Type = "<EntityType Name='Item'><Key><PropertyRef Name='Id'/></Key><Property Name='Id' Nullable='false' Type='";
            var edm = new EdmItemCollection(Doc("<Schema Namespace='M' xmlns='http://schemas.microsoft.com/ado/2008/09/edm'><EntityContainer Name='C'><EntitySet Name='Items' EntityType='M.Item'/></EntityContainer>"
                + Type + "Int32'/></EntityType></Schema>"));
            // Provider names SqlClient with token 2008, so the store schema is checked against the
            // manifest that EfFiles serves.
            var store = new StoreItemCollection(Doc("<Schema Namespace='S' Provider='System.Data.SqlClient' ProviderManifestToken='2008' xmlns='http://schemas.microsoft.com/ado/2009/02/edm/ssdl'><EntityContainer Name='SC'><EntitySet Name='Items' EntityType='S.Item'/></EntityContainer>"
                + Type + "int'/></EntityType></Schema>"));
            var ws = new MetadataWorkspace();
            ws.RegisterItemCollection(edm);
            ws.RegisterItemCollection(store);
            // The mapping is built from both finished collections; it ties container C to SC and
            // the Id property to the Id column.
            ws.RegisterItemCollection(new StorageMappingItemCollection(edm, store, Doc("<Mapping Space='C-S' xmlns='http://schemas.microsoft.com/ado/2008/09/mapping/cs'><EntityContainerMapping StorageEntityContainer='SC' CdmEntityContainer='C'><EntitySetMapping Name='Items'><EntityTypeMapping TypeName='M.Item'><MappingFragment StoreEntitySet='Items'>"
                + "<ScalarProperty Name='Id' ColumnName='Id'/></MappingFragment></EntityTypeMapping></EntitySetMapping></EntityContainerMapping></Mapping>")));
            // DefaultContainerName lets CreateObjectSet find the Items set without a qualified
            // name; the connection itself is never opened.
            return new ObjectContext(new EntityConnection(ws, new SqlConnection())) { DefaultContainerName = "C" }.CreateObjectSet<Item>();
        }
    }
}
