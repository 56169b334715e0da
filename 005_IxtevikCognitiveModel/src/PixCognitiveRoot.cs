/*
 * Holds a single process-wide instance, created eagerly by a static initializer. That instance
 * owns a PixCognitive, hands it out only through the IPixCognitive interface, and disposes it when
 * the root is disposed.
 */
namespace Ixtevik.CognitiveModel
{
    public class PixCognitiveRoot : Ixtevik.MvvmToolkit.ModelBase
    {
        /// <summary>
        /// The constructor is private, so this field holds the only instance.
        /// </summary>
        private static readonly PixCognitiveRoot _root = new PixCognitiveRoot();
        private PixCognitive _cognitiveModel;
        
        /// <summary>初期化</summary>
        private PixCognitiveRoot()
        {
            _cognitiveModel = new PixCognitive();
        }

        /// <summary>リソース解放</summary>
        public override void Dispose()
        {
            if (_cognitiveModel != null)
            {
                _cognitiveModel.Dispose();
            }
            base.Dispose();
        }

        public static PixCognitiveRoot Instance
        {
            get
            {
                return _root;
            }
        }

        /// <summary>
        /// Callers get the owned model as its interface type and never see the concrete
        /// PixCognitive.
        /// </summary>
        public Interface.IPixCognitive IPixCognitive
        {
            get
            {
                return _cognitiveModel;
            }
        }
    }
}
