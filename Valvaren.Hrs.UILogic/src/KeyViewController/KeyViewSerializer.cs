namespace Valvaren.Hrs.UILogic.KeyViewController
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Windows;

    using log4net;

    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.PresentationModel;

    using Spring.Context.Support;

    /// <summary>
    /// The KeyView serializer converts dynamic key view state to a byte
    /// array and back again to accommodate server storage
    /// </summary>
    internal class KeyViewSerializer
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog _Log = LogManager.GetLogger(typeof(KeyViewSerializer));

        /// <summary>
        /// Collection of known types to the serializer
        /// </summary>
        private Collection<Type> _knownTypes;

        /// <summary>
        /// Cached DataContractSerializer
        /// </summary>
        private DataContractSerializer _cachedSearializer;

        /// <summary>
        /// Initializes a new instance of the KeyViewSerializer class.
        /// </summary>
        public KeyViewSerializer()
        {
            //schema in this case is defined by the user-controlled XML file
            _knownTypes = new Collection<Type>();
            // The configuration file is looked up beside the executing assembly, not in the
            // working directory.
            var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var schemaPath = directory + "\\KeyViewStates.xml";
            var context = new XmlApplicationContext(true, schemaPath);
            // Every object definition in the file is added as a known type, so a type left out of
            // the file cannot be read or written as a key view state.
            foreach (var objectName in context.GetObjectDefinitionNames())
            {
                //everything must have a unique member name in XML in order to pull it all in
                _knownTypes.Add((Type)context.GetType(objectName));
            }
        }

        /// <summary>
        /// Serializes a IKeyViewState to a byte array
        /// The KeyViewSerializer must be used on the UI thread.
        /// </summary>
        /// <param name="keyViewState">IKeyViewState to serialize</param>
        /// <returns>byte array</returns>
        public byte[] Serialize(IKeyViewState keyViewState)
        {
            //The serializer caches the assemblies for perf and has problems
            //when being called from other threads.
            Application.Current.Dispatcher.VerifyAccess();

            // Created on first use and reused by both methods, so the known-type list is read
            // once; types are fixed after the first call.
            if (_cachedSearializer == null)
            {
                // The root is the interface type, so concrete states resolve only through the
                // known types.
                _cachedSearializer = new DataContractSerializer(typeof(IKeyViewState), _knownTypes);
            }

            var memoryStream = new MemoryStream();

            _cachedSearializer.WriteObject(memoryStream, keyViewState);

            // Returns the whole written content regardless of the stream's position.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Deserializes a byte array to an IKeyViewState.
        /// KeyViewSerializer must be used on the UI thread
        /// </summary>
        /// <param name="buffer">key view state in bytes</param>
        /// <param name="imageId">The image id - makes debugging easier</param>
        /// <param name="keyViewState">the deserialized IKeyViewState</param>
        /// <returns>true if the KeyViewState was deserialized cleanly</returns>
        public bool TryDeserialize(byte[] buffer, ImageId imageId, out IKeyViewState keyViewState)
        {
            //The serializer caches the assemblies for perf and has problems
            //when being called from other threads.
            Application.Current.Dispatcher.VerifyAccess();

            if (_cachedSearializer == null)
            {
                _cachedSearializer = new DataContractSerializer(typeof(IKeyViewState), _knownTypes);
            }

            var memoryStream = new MemoryStream(buffer);
            // Set before the read so the out parameter holds null on every failing path.
            keyViewState = null;

            try
            {
                // Any read failure, including malformed bytes or a type missing from the known
                // types, is logged and reported as false rather than thrown.
                keyViewState = _cachedSearializer.ReadObject(memoryStream) as IKeyViewState;
            }
            catch (Exception e)
            {
                _Log.ErrorFormat("Failed to deserialize key view state for image {0}", imageId);
                _Log.Error(e);
                keyViewState = null;
            }

            // A payload that reads as something other than an IKeyViewState becomes null through
            // the cast and also yields false.
            return keyViewState != null;
        }
    }
}
