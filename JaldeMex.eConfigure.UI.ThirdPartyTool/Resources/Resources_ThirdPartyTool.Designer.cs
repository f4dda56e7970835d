namespace JaldeMex.Omega.UI.ThirdPartyTool.Resources {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso de tipo de alta de segurança para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recompile o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_ThirdPartyTool {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_ThirdPartyTool() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache utilizada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.UI.ThirdPartyTool.Resources.Resources_ThirdPartyTool" +
                            "", typeof(Resources_ThirdPartyTool).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que utilizam essa classe de recurso de tipo de alta segurança.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Compilar.
        /// </summary>
        public static string btnCommit {
            get {
                return ResourceManager.GetString("btnCommit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a OK.
        /// </summary>
        public static string btnOk {
            get {
                return ResourceManager.GetString("btnOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Testar Configuração.
        /// </summary>
        public static string btnTestConfiguration {
            get {
                return ResourceManager.GetString("btnTestConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro.
        /// </summary>
        public static string errorMsgBoxTitle {
            get {
                return ResourceManager.GetString("errorMsgBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Canal de comunicação {0} é do tipo {1}. Os parâmetros do canal serão removidos caso continue com a ação..
        /// </summary>
        public static string msgChannelHasParams {
            get {
                return ResourceManager.GetString("msgChannelHasParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Eliminar canal de comunicação {0}. Essa ação não poderá ser revertida.
        ///Tem certeza que deseja continuar?.
        /// </summary>
        public static string msgChannelRemove {
            get {
                return ResourceManager.GetString("msgChannelRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Eliminar parâmetro {0}? Essa ação não poderá ser revertida.
        ///Tem certeza que deseja continuar?
        ///.
        /// </summary>
        public static string msgParameterRemove {
            get {
                return ResourceManager.GetString("msgParameterRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao criar modelo de {0} - {1}({2}). Falha de confirmação na descrição {3} e valor {4}..
        /// </summary>
        public static string thirdPartyModelerExceptionDescription {
            get {
                return ResourceManager.GetString("thirdPartyModelerExceptionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Canais de comunicação.
        /// </summary>
        public static string titleChannels {
            get {
                return ResourceManager.GetString("titleChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Confirmação.
        /// </summary>
        public static string titleConfirmation {
            get {
                return ResourceManager.GetString("titleConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Dispositivo.
        /// </summary>
        public static string titleDevice {
            get {
                return ResourceManager.GetString("titleDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mostrar como ponto de dado duplo.
        /// </summary>
        public static string titleDoubleDatapoint {
            get {
                return ResourceManager.GetString("titleDoubleDatapoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro na imagem.
        /// </summary>
        public static string titleImageError {
            get {
                return ResourceManager.GetString("titleImageError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Parâmetros.
        /// </summary>
        public static string titleParameters {
            get {
                return ResourceManager.GetString("titleParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Para alterar a direção do canal de comunicação na ETS é necessário verificar as flags do canal de comunicação..
        /// </summary>
        public static string tooltipDirectionChannel {
            get {
                return ResourceManager.GetString("tooltipDirectionChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Criar 30 canais de comunicação standard.
        /// </summary>
        public static string txt30Channels {
            get {
                return ResourceManager.GetString("txt30Channels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Adicionar Canal de Comunicação.
        /// </summary>
        public static string txtAddChannel {
            get {
                return ResourceManager.GetString("txtAddChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Geral.
        /// </summary>
        public static string txtBasic {
            get {
                return ResourceManager.GetString("txtBasic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Prefixo/Rótulo Básico.
        /// </summary>
        public static string txtBasicLabel {
            get {
                return ResourceManager.GetString("txtBasicLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Categorias.
        /// </summary>
        public static string txtCategories {
            get {
                return ResourceManager.GetString("txtCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Envio de Alarme.
        /// </summary>
        public static string txtCategoryOther {
            get {
                return ResourceManager.GetString("txtCategoryOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Configurar Canal de Comunicação.
        /// </summary>
        public static string txtConfigureChannel {
            get {
                return ResourceManager.GetString("txtConfigureChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a 
        ///Você está prestes a criar um dispositivo de terceiros.
        ///O processo de compilação de um dispositivo de terceiros pode demorar que nem alguns segundos.
        ///Tem certeza que deseja continuar?.
        /// </summary>
        public static string txtConfirmationMessageCommit {
            get {
                return ResourceManager.GetString("txtConfirmationMessageCommit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Compilar dispositivo de terceiros.
        /// </summary>
        public static string txtConfirmationTitleCommit {
            get {
                return ResourceManager.GetString("txtConfirmationTitleCommit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Códigos de Conexão.
        /// </summary>
        public static string txtConnectionCode {
            get {
                return ResourceManager.GetString("txtConnectionCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Códigos de conexão estão inicialmente filtrados através da direção de canal e  tipo de código de conexão (device/channel). Quando definido o device ou canal o DPT e comportamento deverão ser definidos..
        /// </summary>
        public static string txtConnectionCodeHelp {
            get {
                return ResourceManager.GetString("txtConnectionCodeHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Consumo.
        /// </summary>
        public static string txtConsumption {
            get {
                return ResourceManager.GetString("txtConsumption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Permite criar um Canal sem um código de conexão associado..
        /// </summary>
        public static string txtCreateChannelHelp {
            get {
                return ResourceManager.GetString("txtCreateChannelHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Pontos de dados .
        /// </summary>
        public static string txtDataPoints {
            get {
                return ResourceManager.GetString("txtDataPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Descrição.
        /// </summary>
        public static string txtDescription {
            get {
                return ResourceManager.GetString("txtDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Informação do dispositivo.
        /// </summary>
        public static string txtDeviceInfo {
            get {
                return ResourceManager.GetString("txtDeviceInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho Din.
        /// </summary>
        public static string txtDinSize {
            get {
                return ResourceManager.GetString("txtDinSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Direção.
        /// </summary>
        public static string txtDirection {
            get {
                return ResourceManager.GetString("txtDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ponto de dado duplo.
        /// </summary>
        public static string txtDoubleDatapoint {
            get {
                return ResourceManager.GetString("txtDoubleDatapoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao carregar imagem do tipo {0}.
        ///
        ///{1}.
        /// </summary>
        public static string txtErrorImageFormat {
            get {
                return ResourceManager.GetString("txtErrorImageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Flags.
        /// </summary>
        public static string txtFlags {
            get {
                return ResourceManager.GetString("txtFlags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Canal(is) Geral(is).
        /// </summary>
        public static string txtGeneralChannel {
            get {
                return ResourceManager.GetString("txtGeneralChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Parâmetro(s) Geral(is).
        /// </summary>
        public static string txtGeneralParameters {
            get {
                return ResourceManager.GetString("txtGeneralParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não foi possível carregar imagem do tipo {0}. Tente selecionar um outro ficheiro!.
        /// </summary>
        public static string txtImageImportError {
            get {
                return ResourceManager.GetString("txtImageImportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A imagem selecionada tem as dimensões {0}x{1}. As dimensões da imagem devem ser {2}x{3} {4}.
        /// </summary>
        public static string txtImageSizeError {
            get {
                return ResourceManager.GetString("txtImageSizeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho da imagem foi excedido. Máximo de {0} Kb!.
        /// </summary>
        public static string txtImageTooBig {
            get {
                return ResourceManager.GetString("txtImageTooBig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Entrada.
        /// </summary>
        public static string txtInput {
            get {
                return ResourceManager.GetString("txtInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Rótulo.
        /// </summary>
        public static string txtLabel {
            get {
                return ResourceManager.GetString("txtLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lista de Canal. Para remover um canal de comunicação selecione-o e clique no botão direito.
        /// </summary>
        public static string txtListOfChannel {
            get {
                return ResourceManager.GetString("txtListOfChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Fabricante.
        /// </summary>
        public static string txtManufacturer {
            get {
                return ResourceManager.GetString("txtManufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho máximo imagem.
        /// </summary>
        public static string txtMaxImageSize {
            get {
                return ResourceManager.GetString("txtMaxImageSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Resolução mínima.
        /// </summary>
        public static string txtMinimumResolution {
            get {
                return ResourceManager.GetString("txtMinimumResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Modelo.
        /// </summary>
        public static string txtModel {
            get {
                return ResourceManager.GetString("txtModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Montagem.
        /// </summary>
        public static string txtMounting {
            get {
                return ResourceManager.GetString("txtMounting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Montagem condições ambientais.
        /// </summary>
        public static string txtMountingAmbient {
            get {
                return ResourceManager.GetString("txtMountingAmbient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Montagem Din.
        /// </summary>
        public static string txtMountingDin {
            get {
                return ResourceManager.GetString("txtMountingDin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Apenas híbrido é suportado.
        /// </summary>
        public static string txtmountingDisabled {
            get {
                return ResourceManager.GetString("txtmountingDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mover Canais de Comunicação.
        /// </summary>
        public static string txtMoveChannels {
            get {
                return ResourceManager.GetString("txtMoveChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Sem canais de comunicação associados..
        /// </summary>
        public static string txtNoChannel {
            get {
                return ResourceManager.GetString("txtNoChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Apenas uma direção do Canal é suportada. O primeiro canal adicionado define a direção.
        /// </summary>
        public static string txtOneDirection {
            get {
                return ResourceManager.GetString("txtOneDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Saída.
        /// </summary>
        public static string txtOutput {
            get {
                return ResourceManager.GetString("txtOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Parâmetros.
        /// </summary>
        public static string txtParameters {
            get {
                return ResourceManager.GetString("txtParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Pesquisar.
        /// </summary>
        public static string txtSearch {
            get {
                return ResourceManager.GetString("txtSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar o dispositivo.
        /// </summary>
        public static string txtSelectDevice {
            get {
                return ResourceManager.GetString("txtSelectDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Para definir a imagem do dispositivo, Icone e Botão, use o ícone (imagem de pequenas dimensões como representação do dispositivo), Medium Icon (imagem de médias dimensões como representação do dispositivo) e Large Icon (imagem de grandes dimensões como representação do dispositivo)!.
        /// </summary>
        public static string txtSelectDeviceHelp {
            get {
                return ResourceManager.GetString("txtSelectDeviceHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar o ícone.
        /// </summary>
        public static string txtSelectIcon {
            get {
                return ResourceManager.GetString("txtSelectIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar imagem.
        /// </summary>
        public static string txtSelectImage {
            get {
                return ResourceManager.GetString("txtSelectImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar Large Icon.
        /// </summary>
        public static string txtSelectLargeIcon {
            get {
                return ResourceManager.GetString("txtSelectLargeIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar Medium Icon.
        /// </summary>
        public static string txtSelectMediumIcon {
            get {
                return ResourceManager.GetString("txtSelectMediumIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar Small Icon.
        /// </summary>
        public static string txtSelectSmallIcon {
            get {
                return ResourceManager.GetString("txtSelectSmallIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Prefixo/Rótulo Curto.
        /// </summary>
        public static string txtShortLabel {
            get {
                return ResourceManager.GetString("txtShortLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo de códigos de conexão é obrigatório!.
        /// </summary>
        public static string txtvalidationConnectionCode {
            get {
                return ResourceManager.GetString("txtvalidationConnectionCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo rótulo básico é obrigatório e precisa ter entre 4 a 64 caracteres!.
        /// </summary>
        public static string txtValidationMessageBasicLabel {
            get {
                return ResourceManager.GetString("txtValidationMessageBasicLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Consumo é obrigatório: valores aceites 0 a 10.
        /// </summary>
        public static string txtValidationMessageConsumption {
            get {
                return ResourceManager.GetString("txtValidationMessageConsumption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Consumo aceita apenas valores inteiros: valores aceites 0,1,...,10.
        /// </summary>
        public static string txtValidationMessageConsumptionDecimal {
            get {
                return ResourceManager.GetString("txtValidationMessageConsumptionDecimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Consumo só aceita valores positivos: valores aceites 0,1,...,10.
        /// </summary>
        public static string txtValidationMessageConsumptionUnsigned {
            get {
                return ResourceManager.GetString("txtValidationMessageConsumptionUnsigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Tamanho Din é obrigatório: valores aceites 1 a 17.
        /// </summary>
        public static string txtValidationMessageDinSize {
            get {
                return ResourceManager.GetString("txtValidationMessageDinSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Tamanho Din só aceita valores inteiros: valores aceites 1,2,...,17.
        /// </summary>
        public static string txtValidationMessageDinSizeDecimal {
            get {
                return ResourceManager.GetString("txtValidationMessageDinSizeDecimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Tamanho Din só aceita valores positivos: valores aceites 1,2,...,17.
        /// </summary>
        public static string txtValidationMessageDinSizeUnsigned {
            get {
                return ResourceManager.GetString("txtValidationMessageDinSizeUnsigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo rótulo é obrigatório!.
        /// </summary>
        public static string txtValidationMessageLabel {
            get {
                return ResourceManager.GetString("txtValidationMessageLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo rótulo básico é único e não existe no sistema.
        ///Por favor introduza uma string diferente!.
        /// </summary>
        public static string txtValidationMessageLabelUnique {
            get {
                return ResourceManager.GetString("txtValidationMessageLabelUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Fabricante é obrigatório!.
        /// </summary>
        public static string txtValidationMessageManufacturer {
            get {
                return ResourceManager.GetString("txtValidationMessageManufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo ({0}) não pode ter mais do que {1} caracteres!.
        /// </summary>
        public static string txtValidationMessageMaxLength {
            get {
                return ResourceManager.GetString("txtValidationMessageMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Modelo é obrigatório!.
        /// </summary>
        public static string txtValidationMessageModel {
            get {
                return ResourceManager.GetString("txtValidationMessageModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a É necessário escolher um dispositivo na lista!.
        /// </summary>
        public static string txtValidationMessageSelectedDevice {
            get {
                return ResourceManager.GetString("txtValidationMessageSelectedDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Campo Rótulo Curto é obrigatório!.
        /// </summary>
        public static string txtValidationMessageShortLabel {
            get {
                return ResourceManager.GetString("txtValidationMessageShortLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Canal visível.
        /// </summary>
        public static string txtVisibleChannel {
            get {
                return ResourceManager.GetString("txtVisibleChannel", resourceCulture);
            }
        }
    }
}
