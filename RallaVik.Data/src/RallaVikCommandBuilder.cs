using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using RallaVik.Common;

namespace RallaVik.Data
{
    /// <summary>
    /// Builds insert, delete and update commands from the column schema of the adapter's select
    /// command.
    /// </summary>
    public class RallaVikCommandBuilder
    {
        private RallaVikDataAdapter dataAdapter;
        private RallaVikConnection connection;
        private List<string> columnNames = null;
        private string entityName = null;

        /// <summary>
        /// Throws RallaVikException when the adapter, its SelectCommand or that command's
        /// connection is null.
        /// </summary>
        public RallaVikCommandBuilder(RallaVikDataAdapter dataAdapter)
        {
            if (dataAdapter == null)
            {
                throw new RallaVikException("The RallaVikDataAdaper reference must not be null.");
            }

            if (dataAdapter.SelectCommand == null)
            {
                throw new RallaVikException("A valid SelectCommand must be specified within the RallaVikDataAdapter.");
            }

            if (dataAdapter.SelectCommand.Connection == null)
            {
                throw new RallaVikException("The SelectCommand must have a valid RallaVikConnection.");
            }

            this.dataAdapter = dataAdapter;
            this.connection = (RallaVikConnection)dataAdapter.SelectCommand.Connection;
        }

        public RallaVikCommand GetInsertCommand()
        {
            // Each builder writes the last column apart to end the list without a comma; this
            // needs at least one column, which InitializeSchemaInfo enforces.
            this.InitializeSchemaInfo();
            StringWriter writer = new StringWriter();

            // Input arguments
            writer.Write ("DECLARE ARGUMENTS ");
            for (int i = 0; i < columnNames.Count - 1; i++)
            {
                string name = columnNames[i];
                // Arguments are the lowercased column names, fields the names as given with a
                // leading underscore: columns Id, Name give "DECLARE ARGUMENTS id, name;", "FIELDS
                // _Id, _Name" and "VALUES id, name;".
                writer.Write("{0}, ", name.ToLower());
            }
            writer.WriteLine("{0};", columnNames[columnNames.Count-1].ToLower());

            // SQL Statement
            writer.Write("INSERT INTO {0} FIELDS ", entityName);
            for (int i = 0; i < columnNames.Count - 1; i++)
            {
                string name = columnNames[i];
                writer.Write("_{0}, ", name);
            }
            writer.WriteLine("_{0}", columnNames[columnNames.Count-1]);

            writer.Write("VALUES ");
            for (int i = 0; i < columnNames.Count - 1; i++)
            {
                string name = columnNames[i];
                writer.Write("{0}, ", name.ToLower());
            }
            writer.WriteLine("{0};", columnNames[columnNames.Count - 1].ToLower());

            return new RallaVikCommand(writer.ToString(), connection);
        }

        public RallaVikCommand GetDeleteCommand()
        {
            this.InitializeSchemaInfo();
            StringWriter writer = new StringWriter();
            // The caller supplies the row index; the row is fetched by absolute position, then
            // deleted as the current row.
            writer.WriteLine("DECLARE ARGUMENTS index;");
            writer.WriteLine("FETCH ABSOLUTE index OF {0};", entityName);
            writer.WriteLine("DELETE FROM {0} WHERE CURRENT;", entityName);
            return new RallaVikCommand(writer.ToString(), connection);
        }

        public RallaVikCommand GetUpdateCommand()
        {
            this.InitializeSchemaInfo();
            StringWriter writer = new StringWriter();

            // Input arguments
            writer.Write("DECLARE ARGUMENTS index, ");
            for (int i = 0; i < columnNames.Count - 1; i++)
            {
                string name = columnNames[i];
                writer.Write("{0}, ", name.ToLower());
            }
            writer.WriteLine("{0};", columnNames[columnNames.Count - 1].ToLower());


            // SQL Statement
            writer.WriteLine("FETCH ABSOLUTE index OF {0};", entityName);
            writer.WriteLine("UPDATE {0} SET ", entityName);
            for( int i = 0 ; i < columnNames.Count - 1 ; i++ )
            {
                string name = columnNames[i];
                writer.WriteLine("_{0} = {1}, ", name, name.ToLower());
            }
            writer.WriteLine("_{0} = {1}", columnNames[columnNames.Count-1], columnNames[columnNames.Count-1].ToLower());
            writer.Write("WHERE CURRENT;");

            return new RallaVikCommand(writer.ToString(), connection);
        }

        private void InitializeSchemaInfo()
        {
            // The schema is read once and cached; later changes to the select command are not seen
            // by this builder.
            if (columnNames == null)
            {
                columnNames = new List<string>();
                RallaVikDataReader reader =
                    (RallaVikDataReader)dataAdapter.SelectCommand.ExecuteReader(CommandBehavior.SchemaOnly);
                try
                {
                    DataTable schemaTable = reader.GetSchemaTable();

                    if (schemaTable.Rows.Count == 0)
                    {
                        throw new RallaVikException("The Select statement specifies an invalid Schema.");
                    }

                    foreach (DataRow row in schemaTable.Rows)
                    {
                        // The first column of each schema row is taken as the column name.
                        columnNames.Add(row[0].ToString());
                    }

                    entityName = reader.Entity.Name;
                }
                finally
                {
                    // Closed in finally so the reader is released even when the schema is
                    // rejected.
                    reader.Close();
                }
            }
        }
    }
}
