-- The tables that the program's cursors read, for SQLite: sqlite3 controles.db < db/schema.sql
-- Dates are stored as 'yyyy-MM-dd' text, date-times as 'yyyy-MM-dd HH:mm:ss'.
CREATE TABLE Empresa (
   EmpresaId BIGINT NOT NULL PRIMARY KEY,
   EmpresaRUC BIGINT NOT NULL,
   EmpresaRazonSocial VARCHAR(100) NOT NULL,
   Activo CHAR(1) NULL,
   EmpresaComienzoFacturacion DATE NOT NULL
);

CREATE TABLE Certificado (
   EmpresaId BIGINT NOT NULL,
   CertificadoThumbPrint VARCHAR(40) NOT NULL,
   CertificadoActivo SMALLINT NOT NULL,
   CertificadoEmpresa SMALLINT NULL,
   CertificadoFechaFin DATE NOT NULL,
   CertificadoSubject VARCHAR(256) NOT NULL,
   PRIMARY KEY (EmpresaId, CertificadoThumbPrint)
);

CREATE TABLE FECab (
   EmpresaId BIGINT NOT NULL,
   FEFechaAlta DATE NOT NULL,
   FECabId BIGINT NOT NULL,
   FECabEstadoFactura CHAR(2) NULL,
   FEFacturaEsExterna SMALLINT NULL,
   FECabFechaResumen DATE NULL,
   PRIMARY KEY (EmpresaId, FEFechaAlta, FECabId)
);

CREATE TABLE MailMensaje (
   MailMensajeId BIGINT NOT NULL PRIMARY KEY,
   EmpresaId BIGINT NOT NULL,
   MailMensajeEntradaSalida CHAR(1) NOT NULL,
   MailMensajeFechaHoraEnvio DATETIME NULL,
   MailMensajeFechaHoraRecepcion DATETIME NULL
);

CREATE TABLE ResumenPendienteHistorico (
   EmpresaId BIGINT NOT NULL,
   ResumenPendienteFecha DATE NOT NULL,
   ResumenHisoricoSecuencia SMALLINT NOT NULL,
   ResumenHistoricoEstado CHAR(2) NULL,
   ResumenHistoricoWSRespuesta TEXT NOT NULL,
   PRIMARY KEY (EmpresaId, ResumenPendienteFecha, ResumenHisoricoSecuencia)
);

CREATE TABLE Cotizacion (
   CotizacionFecha DATE NOT NULL,
   CotizacionMoneda CHAR(3) NOT NULL,
   PRIMARY KEY (CotizacionFecha, CotizacionMoneda)
);

CREATE TABLE Parametro (
   ParametroId VARCHAR(40) NOT NULL PRIMARY KEY,
   ParametroValor VARCHAR(256) NOT NULL
);
