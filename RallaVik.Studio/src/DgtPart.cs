using System.IO;
using System.Reflection;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Common;
using RallaVik.Data;

namespace RallaVik.Studio
{
    //
    // this class generalizes references to a ".dgt" file or diagram
    // that contains some graphics (VisioForms/Shapes).
    //
    [System.Serializable()]
    public class DgtPart
    {
        public DgtPart()
        {
        }

        //
        // name we assign to distinguish this from parts that our client codes
        //  use to distinguish diagram types.
        //  
        //
        public string Name
        {
            get
            {
                // Returning empty instead of null spares callers a null check.
                if (name == null)
                    return string.Empty;
                return name;
            }
            set { name = value; }
        }

        //
        // name of the graphical metafile.
        //
        public string Metafile
        {
            get
            {
                if (metafile == null)
                    return string.Empty;
                return metafile;
            }
            set { metafile = value; }
        }

        //
        // if the Metafile isn't fully qualified (doesn't include a path)
        // and RallaVikStudioOptions.Singleton.PartsDefinitionDirectory is
        // defined, this property prepends the option path to the metafile name.
        //
        public string FullMetafilePath
        {
            get
            {
                string path = RallaVikStudioOptions.Singleton.PartsDefinitionDirectory;
                // Path.Combine returns Metafile unchanged when it is already rooted, so a full
                // path is never prefixed.
                if (StringTool.IsDefined(path) && StringTool.IsDefined(Metafile))
                    return Path.Combine(path, Metafile);
                return Metafile;
            }
        }

        //
        // make a copy of the diagram definition (the Nodes). we do this
        // because we want each Part initialized from the ".dgt" stored
        // file, so it can be independently configured.
        //
        public NodeCollection GetPartNodesCopy()
        {
            InitializeDiagramIfNeeded();

            // Null is the result both when loading failed and when the file has no nodes;
            // MetafileErrorReason tells which.
            NodeCollection nodes = null;
            if (diagram != null)
            {
                // A file that loads but holds no nodes is treated like a failure: null is returned
                // and a reason is recorded.
                if (Model.Nodes.Count == 0)
                {
                    error = new StringWriter();
                    error.WriteLine("Metafile '{0}' has not graphical objects defined.", Metafile);
                }
                else
                {
                    nodes = new NodeCollection();
                    foreach (INode n in Model.Nodes)
                    {
                        // Each node is cloned so callers can configure their copies without
                        // changing the loaded definition, which later calls copy again.
                        INode clone = (INode)((System.ICloneable)n).Clone();
                        nodes.Add(clone);
                    }
                }
            }

            return nodes;
        }

        //
        // if GetPartNodesCopy() returns null (because the definition file could not be
        // read), this provides an exception expression which may contain reasons.
        //
        public string MetafileErrorReason
        {
            get
            {
                // Null means no failure has been recorded yet, not that loading succeeded.
                if (error == null)
                    return null;

                return error.ToString();
            }
        }


        RallaVik.Graphics.DgtModel Model { get { return diagram.DgtModel; } }

        //
        // creates the diagram on first use and loads the metafile into it;
        // on failure the diagram stays unset and the reason is recorded.
        //
        void InitializeDiagramIfNeeded()
        {
            // Once a load succeeds the model is kept; later changes to the file or options are not
            // picked up.
            if (diagram != null)
                return;

            try
            {
                diagram = new RallaVikDiagram();
                diagram.DgtModel.Width = RallaVikStudioOptions.Singleton.DiagramWidth;
                diagram.DgtModel.Height = RallaVikStudioOptions.Singleton.DiagramHeight;
                // A relative FullMetafilePath is resolved by the process working directory when no
                // parts directory is configured.
                LocalFile file = new LocalFile(FullMetafilePath);
                file.StartFileOpen();
                Model.Load(file);
            }
            catch (System.Exception x)
            {
                // Clearing the diagram here means the next call retries the load instead of
                // handing out a half-loaded model.
                diagram = null;
                error = new StringWriter();
                error.WriteLine("Failed to read in the '{0}' metafile.", Metafile);
                error.WriteLine("(" + x.Message + ")");
            }
        }

        string name;
        string metafile;

        //
        // diagram holds definition of parts.
        //
        [System.NonSerialized()]
        RallaVikDiagram diagram;

        //
        // we may recognize a de-serialization error after reading in the
        // graphics metafile, where we see that the graphics metafile has
        // no nodes.
        //
        [System.NonSerialized()]
        StringWriter error;
    }
}
